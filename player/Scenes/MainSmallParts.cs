/*
 * Builds the Main scene's small parts under the UI root and the menu, each as a component whose
 * fields and button clicks are wired here, so the order of steps matters only inside a part.
 */
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace SequinsPlayer
{
	/// <summary>
	/// The Main scene's small parts: the screen fader, the music and its mute button, links, the FPS
	/// counter, the sparks, sprite and tab buttons, the painter's colour, the new banner, the language
	/// buttons and the gallery demo.
	/// </summary>
	public static class MainSmallParts
	{
		public static void Build()
		{
			GameObject ui = MainScene.Ui, menu = MainScene.Menu;
			// The fader covers the 720 by 1280 screen but starts fully transparent, and its alpha
			// tween, set from 0 to 0, stays switched off.
			UI2DSprite fade = Kit.Widget<UI2DSprite>("ScreenFader", ui, 0, 0, 720, 1280);
			fade.color = new Color(0, 0, 0, 0);
			TweenAlpha tween = Kit.Add<TweenAlpha>(fade.gameObject);
			tween.from = tween.to = 0;
			tween.duration = 0.5f;
			tween.enabled = false;
			Kit.Add<ScreenFader>(fade.gameObject);

			AudioSource music = Kit.Add<AudioSource>(Kit.Obj("Music", ui));
			music.clip = Kit.Clip("music", 30);
			music.loop = true;
			// The music loops and starts playing as the scene is built; the mute button gets this
			// same source and one sprite for each state.
			music.Play();
			MuteSound mute = Kit.Add<MuteSound>(Kit.Button("MuteSound", menu, 300, 580).gameObject);
			mute.aSource = music;
			mute.soundOn = Kit.BlankSprite("soundOn");
			mute.soundOff = Kit.BlankSprite("soundOff");

			Kit.Add<OpenUrl>(Kit.Button("RateUs", menu, -300, 580).gameObject).andoidURL = "market://details?id=com.example.sequins";
			OpenUrl more = Kit.Add<OpenUrl>(Kit.Button("Link", Kit.Obj("MoreGames", menu), -300, 460).gameObject);
			more.andoidURL = "https://example.com/more-games";
			more.android = false;
			more.disableParent = true;

			UILabel fps = Kit.Label("FPS", ui, "", -300, 620);
			Kit.Add<FPSCounter>(fps.gameObject).display_Text = fps;
			GameObject sparks = Kit.Obj("Sparks", ui);
			Kit.Add<ParticleSystem>(sparks);
			Kit.Add<ParticleSystemRenderer>(sparks);
			Kit.Add<ParticleNoTimeScale>(sparks).sortingOrder = 10;

			UIButton button = Kit.Button("ChangeSprite", menu, 300, 460);
			ChangeSprite change = Kit.Add<ChangeSprite>(button.gameObject);
			change.btn = button.GetComponent<UI2DSprite>();
			change.sprites = new[] { Kit.BlankSprite("sprite0"), Kit.BlankSprite("sprite1"), Kit.BlankSprite("sprite2") };
			// The button starts out showing the first of its three sprites.
			change.btn.sprite2D = change.sprites[0];
			button.onClick.Add(new EventDelegate(change.Change));

			GameObject tabs = Kit.Obj("Tabs", menu);
			Sprite on = Kit.BlankSprite("tabOn"), off = Kit.BlankSprite("tabOff");
			Tab[] tab = new Tab[2];
			// The first loop gives each tab its sprites and turns on only the first one. Clicks
			// are wired in a second loop because each tab's click also turns off the other tab,
			// which must exist by then.
			for (int i = 0; i < 2; i++) {
				tab[i] = Kit.Add<Tab>(Kit.Button("Tab" + (i + 1), tabs, -100 + 200 * i, -560).gameObject);
				tab[i].spriteOn = on;
				tab[i].spriteOff = off;
				tab[i].TabSetActive(i == 0);
			}
			for (int i = 0; i < 2; i++) {
				UIButton b = tab[i].GetComponent<UIButton>();
				b.onClick.Add(new EventDelegate(tab[i].TabSetActive_True));
				// Example: a click on Tab2 (i = 1) runs Tab2's TabSetActive_True and then Tab1's
				// TabSetActive_False.
				b.onClick.Add(new EventDelegate(tab[1 - i].TabSetActive_False));
			}

			GameObject painter = Kit.Obj("Painter", ui);
			Kit.Add<SetPainterSettings>(painter);
			Kit.Add<PainterBrush>(painter);
			button = Kit.Button("Red", painter, 0, -460);
			Item item = Kit.Add<Item>(button.gameObject);
			item.color = Color.red;
			// The Red button's Item carries the colour, and its click hands that colour on through
			// SetBrushColor.
			button.onClick.Add(new EventDelegate(item.SetBrushColor));

			NewBannerSingleTime banner = Kit.Add<NewBannerSingleTime>(Kit.Obj("NewBanner", menu));
			banner.prefPrefix = "Painter";
			Kit.Button("Remove", banner.gameObject, 0, 0, banner.RemoveBanner);

			SetLanguage language = Kit.Add<SetLanguage>(Kit.Obj("Language", menu));
			Kit.Button("Ru", language.gameObject, 100, -460, language.Ru);
			Kit.Button("En", language.gameObject, 220, -460, language.En);

			DemoScript demo = Kit.Add<DemoScript>(Kit.Obj("Gallery", menu));
			demo.frame = Kit.Add<Image>(Kit.Obj("Frame", demo.gameObject));
			Kit.Button("Open", demo.gameObject, 0, -200, demo.OpenGalleryButton);
			Kit.Button("Exit", demo.gameObject, 0, -320, demo.Exit);
		}
	}
}
