/*
 * Checks small parts of the Loading and Main scenes, one test each. These are the screen fader's
 * four directions, sound muting saved in prefs, the loading label, the gallery picker, link
 * buttons, the FPS label with real-time particles, sprite cycling and tabs, the brush colour, a
 * removable banner and language buttons. Tests that restart with kit.Data check that a saved
 * PlayerPrefs value survives a new start of the scene.
 */
using System.IO;
using GameToolkit.Localization;
using LukeWaffel.AndroidGallery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	[Collection("player")]
	public class SmallPartsTests
	{
		const string Menu = "UI Root/Menu/";

		/// <summary>
		/// Gives the name of the sprite shown by the UI2DSprite at the path.
		/// </summary>
		static string Sprite(string path)
		{
			return TestKit.Find<UI2DSprite>(path).sprite2D.name;
		}

		[Fact]
		public void ScreenFaderPlaysEachDirectionToItsEnd()
		{
			new TestKit("Loading");
			ScreenFader.Instance = null; // a fresh start: no fader has woken yet
			ScreenFader.PlayTween(ScreenFaderPlayDirection.FadeIn);
			// With no fader instance, PlayTween only logs this one error.
			Assert.Equal(new[] { "ScreenFader script not initialized!" }, Host.Errors);
			TestKit kit = new TestKit("Main");
			TweenAlpha tween = TestKit.Find<TweenAlpha>("UI Root/ScreenFader");
			UIWidget fader = tween.GetComponent<UIWidget>();
			// Each entry holds a direction, its alpha after 25 frames and its alpha after 50; with
			// a one-second tween at 50 frames a second, 25 frames is the midpoint.
			var steps = new[] { (ScreenFaderPlayDirection.FadeInOut, 1f, 0f), (ScreenFaderPlayDirection.FadeOutIn, 0f, 1f),
				(ScreenFaderPlayDirection.FadeIn, .5f, 1f), (ScreenFaderPlayDirection.FadeOut, .5f, 0f) };
			foreach (var (direction, half, end) in steps) {
				// Only FadeInOut passes 1; the rest pass -1, and in every case the duration reads
				// 1 afterwards.
				ScreenFader.PlayTween(direction, direction == ScreenFaderPlayDirection.FadeInOut ? 1 : -1);
				kit.Run("frames 25");
				Assert.Equal(half, fader.color.a, 2);
				kit.Run("frames 25");
				Assert.Equal(end, fader.color.a, 2);
				Assert.False(tween.enabled);
				Assert.Equal(1, tween.duration);
			}
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void MuteSoundSavesItsStateAndMutesTheMusicOrTheListener()
		{
			TestKit kit = new TestKit("Main");
			Assert.Equal("soundOn", Sprite(Menu + "MuteSound"));
			// The click mutes the music source and prints its new state.
			Assert.Contains("Audio Music: mute True", kit.Run("click " + Menu + "MuteSound"));
			Assert.Equal("soundOff", Sprite(Menu + "MuteSound"));
			Assert.Contains("MusicIsMuted = 1", kit.Run("prefs"));
			kit = new TestKit("Main", kit.Data);
			Assert.Equal("soundOff", Sprite(Menu + "MuteSound"));
			Assert.True(TestKit.Find<AudioSource>("UI Root/Music").mute);
			// Without an audio source the button works on AudioListener.volume instead, starting
			// from the saved muted state.
			TestKit.Find<MuteSound>(Menu + "MuteSound").aSource = null;
			kit.Run("click " + Menu + "MuteSound");
			Assert.Equal(1, AudioListener.volume);
			Assert.Equal("soundOn", Sprite(Menu + "MuteSound"));
			kit.Run("click " + Menu + "MuteSound");
			Assert.Equal(0, AudioListener.volume);
			// AudioListener.volume is global, so it is restored before the next test runs.
			AudioListener.volume = 1;
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LoadingSceneLoadsMainWhileItsLabelAnimates()
		{
			TestKit kit = new TestKit("Loading");
			UILabel label = TestKit.Find<UILabel>("UI Root/LoadingScreen/Label");
			label.text = "";
			// A single frame is enough to load Main, whose tree lists Menu, and to reset the
			// label.
			Assert.Contains("Menu", kit.Run("frames 1", "tree"));
			Assert.Equal("Loading", label.text);
			kit = new TestKit("Loading");
			// An empty level name keeps the scene in place while LabelUpdate is started by hand.
			TestKit.Find<LoadLevelOnStartAsync>("Loader").levelName = "";
			label = TestKit.Find<UILabel>("UI Root/LoadingScreen/Label");
			LoadingScreen.Instance.StartCoroutine(LoadingScreen.Instance.LabelUpdate());
			kit.Run("frames 30");
			// After 30 frames the label shows three dots, and 10 frames later it starts over
			// without them.
			Assert.Equal("Loading...", label.text);
			kit.Run("frames 10");
			Assert.Equal("Loading", label.text);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void GalleryShowsThePickedPictureAndExitQuits()
		{
			TestKit kit = new TestKit("Main");
			// The gallery reads the picture from the test resources instead of a device picker.
			AndroidGallery.ImagePath = Path.Combine(TestKit.Root, "resources", "Gallery", "Photo.png");
			Assert.Contains("The image has succesfully loaded!", kit.Run("click " + Menu + "Gallery/Open"));
			Assert.Equal(Resources.Load<Texture2D>("Gallery/Photo").GetPixels(), TestKit.Find<Image>(Menu + "Gallery/Frame").sprite.texture.GetPixels());
			// Exit stops the player, so Execute returns false just as it does for quit.
			Assert.False(kit.Player.Execute("click " + Menu + "Gallery/Exit"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void OpenUrlOpensItsLinkOrHidesWhenNotForAndroid()
		{
			TestKit kit = new TestKit("Main");
			string printed = kit.Run("frames 1", "click " + Menu + "RateUs", "click " + Menu + "MoreGames/Link");
			Assert.Contains("Application.OpenURL: market://details?id=com.example.sequins", printed);
			// The link in MoreGames reports it is not active and hides its parent.
			Assert.Contains("not active", printed);
			Assert.False(Host.FindPath(Menu + "MoreGames").activeSelf);
			kit = new TestKit("Main");
			// Without disableParent, the link hides itself and the parent stays shown.
			TestKit.Find<OpenUrl>(Menu + "MoreGames/Link").disableParent = false;
			kit.Run("frames 1");
			Assert.True(Host.FindPath(Menu + "MoreGames").activeSelf);
			Assert.False(Host.FindPath(Menu + "MoreGames/Link").activeSelf);
		}

		[Fact]
		public void FpsCounterShowsFpsOrPauseAndParticlesRunOnRealTime()
		{
			TestKit kit = new TestKit("Main");
			UILabel fps = TestKit.Find<UILabel>("UI Root/FPS");
			ParticleSystem sparks = TestKit.Find<ParticleSystem>("UI Root/Sparks");
			kit.Run("frames 6");
			// Six frames at the 50 frames a second of the run give FPS :50.
			Assert.Equal("FPS :50", fps.text);
			Assert.Equal(10, sparks.GetComponent<ParticleSystemRenderer>().sortingOrder);
			Time.timeScale = 0.5f;
			kit.Run("frames 60");
			// A time scale below 1 makes the label show Pause, and the particles stay at time 0.
			Assert.Equal("Pause", fps.text);
			Assert.Equal(0, sparks.time);
			Time.timeScale = 0;
			// At time scale 0 the particles still advance on real time: 5 frames of 0.02 s make
			// 0.10 s.
			Assert.Contains("Particles Sparks: simulated to 0.10 s", kit.Run("frames 5"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ChangeSpriteWrapsRoundAndTabsSwitchTheirSprites()
		{
			TestKit kit = new TestKit("Main");
			// Two clicks reach sprite2, and the third wraps round to sprite0.
			kit.Run("click " + Menu + "ChangeSprite", "click " + Menu + "ChangeSprite");
			Assert.Equal("sprite2", Sprite(Menu + "ChangeSprite"));
			kit.Run("click " + Menu + "ChangeSprite", "click " + Menu + "Tabs/Tab2");
			Assert.Equal("sprite0", Sprite(Menu + "ChangeSprite"));
			Assert.Equal("tabOff", Sprite(Menu + "Tabs/Tab1"));
			// The tab switch changes both the shown sprite and the button's normal sprite.
			Assert.Equal("tabOff", TestKit.Find<UIButton>(Menu + "Tabs/Tab1").normalSprite2D.name);
			Assert.Equal("tabOn", Sprite(Menu + "Tabs/Tab2"));
			Assert.Equal("tabOn", TestKit.Find<UIButton>(Menu + "Tabs/Tab2").normalSprite2D.name);
		}

		[Fact]
		public void ColourItemReachesTheBrush()
		{
			TestKit kit = new TestKit("Main");
			kit.Run("click UI Root/Painter/Red");
			Assert.Equal(Color.red, TestKit.Find<PainterBrush>("UI Root/Painter").brushColor);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void RemovedBannerStaysGone()
		{
			TestKit kit = new TestKit("Main");
			// Remove saves PainterSingleTimeNewBanner = 1, and within a frame the banner is gone.
			Assert.Contains("PainterSingleTimeNewBanner = 1", kit.Run("click " + Menu + "NewBanner/Remove", "frames 1", "prefs"));
			Assert.Null(Host.FindPath(Menu + "NewBanner"));
			kit = new TestKit("Main", kit.Data);
			// With the flag saved, the banner is removed again after the first frame of a new
			// start.
			kit.Run("frames 1");
			Assert.Null(Host.FindPath(Menu + "NewBanner"));
		}

		[Fact]
		public void LanguageButtonsSetTheLanguage()
		{
			TestKit kit = new TestKit("Main");
			kit.Run("click " + Menu + "Language/Ru");
			Assert.Equal("ru", Localization.Instance.CurrentLanguage.Code);
			kit.Run("click " + Menu + "Language/En");
			Assert.Equal("en", Localization.Instance.CurrentLanguage.Code);
		}
	}
}
