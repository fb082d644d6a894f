/*
 * Plays the Main scene through TestKit scripts and checks the board of sequins, the sounds printed
 * to output, the menus and the made presets. At and Side find a sequin by its "row_column" name
 * and the shared material of one of its two sides. Drag moves finger 1 down one screen column and
 * returns everything printed meanwhile. Some tests set board or game state directly, such as
 * canRotate, mini or menuState, between script runs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	[Collection("player")]
	public class BoardTests
	{
		/// <summary>
		/// Sequins are named by row and column, as in "Sequin 5_4".
		/// </summary>
		static Sequin At(string rc) { return TestKit.Find<Sequin>("Board/Pattern/Sequin " + rc); }
		static Material Side(string rc, int side) { return At(rc).sides[side].GetComponent<MeshRenderer>().sharedMaterial; }

		/// <summary>
		/// Finger 1 goes down at the first y, moves through the rest one frame each at the same x,
		/// then lifts with a final frame, so a drag over n points runs n frames.
		/// </summary>
		static string Drag(TestKit kit, int x, params int[] ys)
		{
			string printed = kit.Run("down 1 " + x + " " + ys[0]);
			foreach (int y in ys.Skip(1)) printed += kit.Run("move 1 " + x + " " + y, "frames 1");
			return printed + kit.Run("up 1", "frames 1");
		}

		[Fact]
		public void DragTurnsTheSequinsItPasses()
		{
			TestKit kit = new TestKit("Main");
			kit.Run("frames 1");
			// The downward drag leaves 5_4 showing side 0 and its shadow, tilted positive and up,
			// while 5_1 shows side 1.
			string printed = Drag(kit, 360, 400, 480, 560, 640, 720);
			Assert.True(At("5_4").sides[0].activeSelf && At("5_4").shadows[0].activeSelf && !At("5_4").sides[1].activeSelf);
			Assert.True(At("5_4").transform.rotation.z > 0 && At("5_4").isUp);
			Assert.True(At("5_1").sides[1].activeSelf);
			Assert.Contains("play Flip", printed);
			// The rustle loop must start before it is stopped, both within the output of one drag.
			Assert.InRange(printed.IndexOf("play Rustle (loop)"), 0, printed.IndexOf("stop Rustle"));
			// The same path upwards turns 5_4 to side 1 with a negative tilt.
			Drag(kit, 360, 720, 640, 560, 480, 400);
			Assert.True(At("5_4").sides[1].activeSelf && !At("5_4").sides[0].activeSelf && At("5_4").transform.rotation.z < 0);

			SequinsController board = SequinsController.I;
			// With canRotate off, a drag at x 168 plays no sound and leaves 5_1 on side 1.
			board.canRotate = false;
			Assert.DoesNotContain("play", Drag(kit, 168, 400, 480, 560, 640, 720));
			Assert.True(At("5_1").sides[1].activeSelf);
			// Setting mini, with canRotate still off, lets the same drag turn 5_1 to side 0.
			board.mini = true;
			Drag(kit, 168, 400, 480, 560, 640, 720);
			Assert.True(At("5_1").sides[0].activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ASecondFlipWithinTheDelayPlaysNothing()
		{
			TestKit kit = new TestKit("Main");
			kit.Run("frames 1");
			SequinsSoundController sounds = SequinsSoundController.Instance;
			// Two calls in one frame, one after four frames and one two frames later print only
			// two flips, so calls within the delay of a played flip are dropped.
			sounds.PlaySequinSound();
			sounds.PlaySequinSound();
			kit.Run("frames 4");
			sounds.PlaySequinSound();
			kit.Run("frames 2");
			sounds.PlaySequinSound();
			Assert.Equal(2, Regex.Matches(kit.Output.ToString(), "play Flip").Count);
		}

		[Fact]
		public void PicturesColoursAndShapesGoOnTheSides()
		{
			TestKit kit = new TestKit("Main");
			// Choosing star from the menu puts the star textures on the sides, greys side 1 of
			// 4_3, and opens the game panel with the all-modes timer.
			kit.Run("frames 1", "click UI Root/Menu/star", "frames 2");
			Assert.Equal("star1", Side("3_3", 1).mainTexture.name);
			Assert.Equal("star2", Side("4_3", 0).mainTexture.name);
			Assert.Equal(Color.grey, Side("4_3", 1).color);
			Assert.True(TestKit.Active("UI Root/GamePanel") && !TestKit.Active("UI Root/Menu"));
			Assert.Equal(TimeCounterType.AllModes, TimeCounter.Instance.type);

			// A new make clears both textures, and each chosen colour then shows as the palette
			// colour times grey.
			kit.Run("click UI Root/GamePanel/MenuButton", "frames 2", "click UI Root/Menu/Make", "click UI Root/MakePanel/New");
			Assert.Null(Side("3_3", 1).mainTexture);
			Assert.Null(Side("3_3", 0).mainTexture);
			kit.Run("click UI Root/MakePanel/Side1/Color2", "click UI Root/MakePanel/Side0/Color6");
			Assert.Equal("0", Side("3_3", 1).mainTexture.name);
			Assert.Equal(Game.I.colors[2] * Color.grey, Side("3_3", 1).color);
			Assert.Equal(Game.I.colors[6] * Color.grey, Side("4_4", 0).color);

			// Choosing the Square shape stores mask 1 and sets the mask texture, and a new kit
			// over the same data shows it again on a fresh board.
			kit.Run("click UI Root/MakePanel/Back", "click UI Root/Menu/Square");
			Assert.Equal(1, PlayerPrefs.GetInt("SequinsMask"));
			Assert.Equal("Square", Side("2_2", 0).GetTexture("_Mask").name);
			new TestKit("Main", kit.Data).Run("frames 1");
			Assert.Equal("Square", Side("2_2", 1).GetTexture("_Mask").name);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void UpdateLightSwitchesOffItsOwnGroup()
		{
			TestKit kit = new TestKit("Main");
			kit.Run("frames 1", "click UI Root/Menu/Make", "click UI Root/MakePanel/Side1/Color3", "click UI Root/MakePanel/Side0/Color1", "click UI Root/MakePanel/Side0/Color5");
			// Lights reads whether each button's first child, its light, is active.
			bool[] Lights(GameObject[] group) { return group.Select(b => b.transform.GetChild(0).gameObject.activeSelf).ToArray(); }
			// The side-1 click lights one button in selectColorBtns1, and after the second side-0
			// click one button is lit in selectColorBtns.
			Assert.Equal(new[] { false, false, false, false, false, true, false, false }, Lights(Game.I.selectColorBtns1));
			Assert.Equal(new[] { false, false, false, true, false, false, false, false }, Lights(Game.I.selectColorBtns));

			// A picker with Number and Light children is added to Game.I.pickers; UpdateLight on
			// button 0 with flag 1 switches off its second child and lights button 0, while button
			// 3 keeps its light.
			GameObject picker = new GameObject("Picker");
			new GameObject("Number").transform.SetParent(picker.transform);
			new GameObject("Light").transform.SetParent(picker.transform);
			Game.I.pickers.Add(picker);
			Item item = Game.I.selectColorBtns[0].GetComponent<Item>();
			item.flag = 1;
			item.UpdateLight();
			Assert.False(picker.transform.GetChild(1).gameObject.activeSelf);
			Assert.Equal(new[] { true, false, false, true, false, false, false, false }, Lights(Game.I.selectColorBtns));
		}

		[Fact]
		public void MadePresetsAreListedShownAndRemoved()
		{
			TestKit kit = new TestKit("Main");
			// Each preset is four comma-separated numbers, and a -1 shows as the default texture
			// or the grey colour, as the checks below show.
			string[] presets = { "0,1,1,7", "1,-1,3,4", "0,0,-1,2" };
			for (int i = 0; i < 3; i++) PlayerPrefs.SetString("Preset" + i, presets[i]);
			// Three presets are stored while the counter is 2, and items with makedNum 1 to 3 are
			// listed for them.
			PlayerPrefs.SetInt("PresetCounter", 2);
			kit.Run("frames 1", "click UI Root/Menu/Make", "frames 40");
			Item[] items = MakeGenerator.Instance.makeGrid.GetComponentsInChildren<Item>();
			Assert.Equal(new[] { 1, 2, 3 }, items.Select(i => i.makedNum));
			Assert.Equal("default", items[1].side2.mainTexture.name);
			Assert.Equal(Game.I.colors2[3], items[1].side1.color);
			Assert.Equal(Game.I.grey, items[2].side1.color);

			// Removing the first preset shifts the others down a key, Preset2 keeps its old value,
			// and the counter drops to 1.
			kit.Run("click UI Root/MakePanel/Presets/Preset(Clone)/Delete", "click UI Root/CellDialog/Remove", "frames 2");
			Assert.Equal(new[] { presets[1], presets[2], presets[2] }, Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetString("Preset" + i)));
			Assert.Equal(1, PlayerPrefs.GetInt("PresetCounter"));
			items = MakeGenerator.Instance.makeGrid.GetComponentsInChildren<Item>();
			Assert.Equal(new[] { 1, 2 }, items.Select(i => i.makedNum));
			Assert.False(TestKit.Active("UI Root/CellDialog"));

			// Tapping the first remaining preset, "1,-1,3,4", puts it on the board and opens the
			// game panel.
			kit.Run("click UI Root/MakePanel/Presets/Preset(Clone)");
			Assert.Equal("1", Side("0_0", 0).mainTexture.name);
			Assert.Equal(Game.I.colors[3], Side("0_0", 0).color);
			Assert.Equal(Game.I.colors[4], Side("0_0", 1).color);
			Assert.True(TestKit.Active("UI Root/GamePanel"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void MenuButtonLeadsWhereItsStateSays()
		{
			TestKit kit = new TestKit("Main");
			kit.Run("frames 1");
			// Each menu state is tried from the game panel in quiz-levels mode.
			foreach (Game.MenuState state in System.Enum.GetValues(typeof(Game.MenuState))) {
				Game.I.ShowGame(true);
				Game.I.menuState = state;
				Game.I.mode = Game.Mode.QuizLevels;
				kit.Run("click UI Root/GamePanel/MenuButton");
				int stored = PlayerPrefs.GetInt("MenuState", -1);
				// MenuState is stored only for Make and for states from Symmetry on; other states
				// store nothing.
				Assert.Equal(state == Game.MenuState.Make || state >= Game.MenuState.Symmetry ? (int)state : -1, stored);
				// Main leads to Quiz, other states up to Painter except Make go back to Main, and
				// the rest keep their state.
				Assert.Equal(state == Game.MenuState.Main ? Game.MenuState.Quiz : state <= Game.MenuState.Painter && state != Game.MenuState.Make ? Game.MenuState.Main : state, Game.I.menuState);
				Assert.True(TestKit.Active("UI Root/LoadingScreen"));
				kit.Run("frames 2");
				// Two frames later the stored state is removed, and the Make or ColorsByNumbers
				// panel shows only for its own state.
				Assert.False(PlayerPrefs.HasKey("MenuState"));
				Assert.Equal(state == Game.MenuState.Make, TestKit.Active("UI Root/MakePanel"));
				Assert.Equal(state == Game.MenuState.ColorsByNumbers, TestKit.Active("UI Root/ColorsByNumbers"));
			}

			Game.I.ShowMain(true);
			kit.Run("click UI Root/Menu/Bonus");
			Assert.True(TestKit.Active("UI Root/BonusPanel") && TestKit.Active("UI Root/DailyRewards") && !TestKit.Active("UI Root/Menu"));
			kit.Run("click UI Root/BonusPanel/Close");
			Assert.True(!TestKit.Active("UI Root/BonusPanel") && TestKit.Active("UI Root/Menu"));

			kit.Run("frames 2");
			// The drag turns sequins before ShowSelect runs twice on an inactive object, and
			// afterwards every sequin shows side 1 with a negative tilt.
			Drag(kit, 360, 400, 480, 560, 640, 720);
			GameObject select = new GameObject("Select");
			select.SetActive(false);
			ColorsByNumbers cbn = select.AddComponent<ColorsByNumbers>();
			cbn.ShowSelect();
			cbn.ShowSelect();
			kit.Run("frames 1");
			Assert.All(SequinsController.I.objs, s => Assert.True(s.GetComponent<Sequin>().sides[1].activeSelf && s.transform.rotation.z < 0));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PinchZoomsBothCamerasWithinLimits()
		{
			TestKit kit = new TestKit("Main");
			Camera main = Camera.main, second = TestKit.Find<Camera>("Main Camera/Second Camera");
			// Fingers 1 and 2 spread from 320 to 420 pixels apart, and the size stops at 4 on both
			// cameras.
			kit.Run("frames 1", "down 1 200 300", "down 2 520 300", "move 1 150 300", "move 2 570 300", "frames 1");
			Assert.Equal(4f, main.orthographicSize, 3);
			Assert.Equal(4f, second.orthographicSize, 3);
			// Spreading further and then closing to 120 apart leaves the main camera at 4, and
			// closing to 80 apart raises both cameras to 4.4.
			kit.Run("move 1 0 300", "move 2 720 300", "frames 1", "move 1 300 300", "move 2 420 300", "frames 1");
			Assert.Equal(4f, main.orthographicSize, 3);
			kit.Run("move 1 320 300", "move 2 400 300", "frames 1");
			Assert.Equal(4.4f, main.orthographicSize, 3);
			Assert.Equal(4.4f, second.orthographicSize, 3);
			Assert.Empty(Host.Errors);
		}
	}
}
