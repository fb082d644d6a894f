/*
 * Plays the ColorsByNumbers scene and checks the palette, the number each sequin shows, fills,
 * saves and the finished picture. Open sets the category and picture-1 preferences, runs two
 * frames to build the picture and returns the kit. Seq finds a sequin by row and column, At turns
 * it into touch coordinates, and Tap, Pick and Pinch wrap scripts the tests repeat. Saves are
 * files under the kit's Data folder, and percentages and prizes are PlayerPrefs keys printed by
 * the "prefs" command, so tests seed or reopen them to check restore and completion.
 */
using System.IO;
using System.Linq;
using TalleTix;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Shares the "player" collection, so these tests run one at a time with the other player
	/// tests.
	/// </summary>
	[Collection("player")]
	public class ColorsByNumbersTests
	{
		// Category 1 picture 1: a flower, green stem (1), red petals (2), yellow heart (3); category 11
		// picture 1: four blue sequins.
		static readonly (int, int)[] Stem = { (1, 4), (2, 4), (3, 4), (4, 2), (4, 3), (4, 4), (5, 4), (6, 4) };

		// The menu's choice, then the scene starts.
		static TestKit Open(int category, string data = null)
		{
			// Given a data folder, the kit reopens the saves written there.
			TestKit kit = new TestKit("ColorsByNumbers", data);
			PlayerPrefs.SetInt("ColorsByNumbersCategory", category);
			PlayerPrefs.SetInt("ColorsByNumbersIndex", 1);
			kit.Run("frames 2");
			return kit;
		}

		static Sequin Seq(int r, int c) => TestKit.Find<Sequin>("Segmenting/Pattern/Sequin " + r + "_" + c);

		static string At(int r, int c)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(Seq(r, c).transform.position);
			// The result starts with a space so it can be appended to "down 0" or "move 0".
			return " " + (int)p.x + " " + (int)p.y;
		}

		static void Tap(TestKit kit, int r, int c) => kit.Run("down 0" + At(r, c), "up 0");

		// A click on the n-th picker (all are named Picker(Clone)).
		static void Pick(TestKit kit, int n) => kit.Run("click UI Root/Palette/Picker(Clone)[" + (n - 1) + "]");

		/// <summary>
		/// Reads the colour a sequin currently shows, from its second child's material.
		/// </summary>
		static Color Shown(Sequin s) => s.transform.GetChild(1).GetComponent<MeshRenderer>().material.color;

		// Two fingers 120 pixels apart move to 320 in one frame: the zoom goes from 4.5 to 2.5.
		static void Pinch(TestKit kit) => kit.Run("down 0 300 640", "down 1 420 640", "move 0 200 640", "move 1 520 640", "frames 1", "up 0", "up 1", "frames 1");

		[Fact]
		public void PaletteHoldsThePictureColoursAndSequinsShowTheirNumbers()
		{
			// The tree dump names Picker(Clone) once per colour, so splitting on it gives one more
			// part than there are pickers.
			string tree = Open(1).Run("tree UI Root/Palette");
			ColorsByNumbers paint = ColorsByNumbers.Instance;
			Assert.Equal(3, tree.Split("Picker(Clone)").Length - 1);
			Assert.Equal(new[] { new Color(.2f, .7f, .2f), new Color(.9f, .2f, .2f), new Color(.9f, .8f, .1f) }, paint.colors);
			Assert.Equal(new[] { "1", "2", "3" }, paint.pickers.Select(p => p.GetComponentInChildren<UILabel>().text));
			// A picker's second child is lit only on the current picker, the first.
			Assert.Equal(new[] { true, false, false }, paint.pickers.Select(p => p.transform.GetChild(1).gameObject.activeSelf));
			Assert.Equal(paint.colors[0], paint.currentColor);
			Assert.Equal(new[] { "1", "2", "3" }, new[] { Seq(1, 4), Seq(7, 3), Seq(9, 3) }.Select(s => s.number.GetComponent<TextMesh>().text));
			// Sequin (0, 0) is background and gets no number label; currentSequins holds the 38
			// sequins to paint.
			Assert.True(Seq(0, 0).isBackground);
			Assert.Null(Seq(0, 0).number);
			Assert.Equal(38, paint.currentSequins.Count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TapFillsItsNumberMarksOthersWrongAndGreysAUsedUpColour()
		{
			TestKit kit = Open(1);
			ColorsByNumbers paint = ColorsByNumbers.Instance;
			// With colour 1 current, tapping a colour-2 cell marks it wrong and keeps its number.
			Tap(kit, 7, 3);
			Assert.Equal(paint.wrong, Shown(Seq(7, 3)));
			Assert.True(Seq(7, 3).number.activeSelf);
			Tap(kit, 1, 4);
			Assert.True(Seq(1, 4).success);
			Assert.False(Seq(1, 4).number.activeSelf);
			Pick(kit, 2);
			// A filled cell keeps its colour when tapped with another colour.
			Tap(kit, 1, 4);
			Assert.Equal(paint.colors[0], Shown(Seq(1, 4)));
			// A wrong cell is filled once its own colour is picked.
			Tap(kit, 7, 3);
			Assert.Equal(paint.colors[1], Shown(Seq(7, 3)));
			Assert.False(paint.pickers[0].transform.GetChild(1).gameObject.activeSelf);
			Pick(kit, 1);
			// Filling the rest of the stem uses up colour 1: its picker turns the wrong colour,
			// ignores clicks and shows its third child.
			foreach ((int r, int c) in Stem) Tap(kit, r, c);
			Transform picker = paint.pickers[0].transform;
			Assert.Equal(paint.wrong, picker.GetComponent<UI2DSprite>().color);
			Assert.Contains("takes no clicks", kit.Run("click UI Root/Palette/Picker(Clone)"));
			Assert.True(picker.GetChild(2).gameObject.activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HeldFingerPaintsWhatItPassesMovedFingerPansAndUiTouchPaintsNothing()
		{
			TestKit kit = Open(1);
			// A finger that goes down on the UI at (60, 70) and slides onto the picture paints
			// nothing.
			kit.Run("down 0 60 70", "frames 6", "move 0" + At(1, 4), "frames 2", "up 0");
			Assert.False(Seq(1, 4).success);
			// Held six frames on a cell, the finger paints each matching cell it then passes; (7,
			// 4) has another number, so it stays unfilled.
			kit.Run("down 0" + At(1, 4), "frames 6");
			foreach (int r in new[] { 2, 3, 4, 5, 6, 7 }) kit.Run("move 0" + At(r, 4), "frames 1");
			kit.Run("up 0");
			Assert.True(Enumerable.Range(1, 6).All(r => Seq(r, 4).success));
			Assert.False(Seq(7, 4).success);
			Camera cam = Camera.main;
			Pinch(kit);
			Assert.Equal((2.5f, 2.5f), (cam.orthographicSize, ColorsByNumbers.Instance.secCam.orthographicSize));
			// After the pinch, a one-finger move pans rather than paints, and a move far off the
			// picture stops at the edge.
			kit.Run("down 0 400 600", "move 0 300 600", "frames 1", "move 0 200 600", "frames 1");
			Assert.InRange(cam.transform.position.x, .3f, 1.2f);
			kit.Run("move 0 -2000 -3000", "frames 1", "up 0");
			Assert.Equal(2.53f - 1.41f, cam.transform.position.x, 1);
			Assert.Equal(2f, cam.transform.position.y, 1);
			// The pans painted nothing: only the six cells of the held drag are filled.
			Assert.Equal(6, ColorsByNumbers.Instance.currentSequins.Count(s => s.success));
		}

		[Fact]
		public void FillsAreSavedAndRestoredOnTheNextStart()
		{
			TestKit kit = Open(1);
			Tap(kit, 1, 4);
			Tap(kit, 2, 4);
			// Two of 38 cells is 5.26 percent, saved as 5.
			Assert.Contains("ColorsByNumbersProcent11 = 5", kit.Run("prefs"));
			Assert.True(File.Exists(Path.Combine(kit.Data, "Saves/ColorsByNumbers/Picture_1_1")));
			// Reopening over the same data reads the save file, so the two tapped cells are
			// filled, show colour 1 and hide their numbers.
			Open(1, kit.Data);
			Assert.True(Seq(1, 4).success && Seq(2, 4).success && !Seq(3, 4).success);
			Assert.Equal(ColorsByNumbers.Instance.colors[0], Shown(Seq(2, 4)));
			Assert.False(Seq(2, 4).number.activeSelf);
		}

		[Fact]
		public void LastFillFinishesThePictureAndGrantsItsAchievements()
		{
			TestKit kit = new TestKit("ColorsByNumbers");
			// The save holds one bool per sequin; all but the first are filled.
			bool[] saved = Enumerable.Repeat(true, 38).ToArray();
			saved[0] = false; // the first sequin: stem (1, 4)
			Directory.CreateDirectory(Path.Combine(kit.Data, "Saves/ColorsByNumbers"));
			Serialization.SaveToBinary(Path.Combine(kit.Data, "Saves/ColorsByNumbers/Picture_1_1"), saved);
			// Prizes for categories 2 to 7 are set beforehand so that finishing category 1 reaches
			// level 1 of PaintInAllCategories.
			for (int c = 2; c <= 7; c++) PlayerPrefs.SetInt("ColorsByNumbersPrize" + c + "1", 1);
			kit = Open(1, kit.Data);
			Pinch(kit);
			// The last fill finishes the picture, and 25 frames pass before the preferences are
			// printed.
			string printed = kit.Run("down 0" + At(1, 4), "up 0", "frames 25", "prefs");
			Assert.Contains("ColorsByNumbersPrize11 = 1", printed);
			Assert.Contains("Achievement PaintInAllCategories reached level 1", printed);
			Assert.Contains("AchieveCategoryAnimals = 1", printed);
			Assert.Contains("Analytics: ColorsByNumbers_CategoryAnimals_CompleteLevel1", printed);
			// Finishing resets the zoom from the pinched 2.5 to 4.5, whitens the background, hides
			// the background sequin and the palette, and stops the hints.
			Assert.Equal(4.5f, Camera.main.orthographicSize, 3);
			Assert.Equal(Color.white, Camera.main.backgroundColor);
			Assert.False(Seq(0, 0).gameObject.activeSelf);
			Assert.False(TestKit.Find<UIWidget>("UI Root/Palette").gameObject.activeSelf);
			Assert.True(ColorsByNumbersHints.Instance.stopTimer);
			Assert.False(ColorsByNumbersHints.Instance.button.gameObject.activeSelf);
			// Play and Select allow rotation and show the select panel; Menu from there loads Main
			// with the ColorsByNumbers panel open and no MenuState left.
			kit.Run("click UI Root/Play", "click UI Root/Select");
			Assert.True(SequinsController.I.canRotate && TestKit.Find<Transform>("UI Root/SelectPanel").gameObject.activeSelf);
			kit.Run("click UI Root/Select", "frames 1");
			Assert.Empty(Host.Errors);
			kit.Run("click UI Root/Select", "click UI Root/SelectPanel/Menu", "frames 3");
			Assert.Equal("Main", Host.ActiveScene);
			Assert.True(TestKit.Active("UI Root/ColorsByNumbers"));
			Assert.False(PlayerPrefs.HasKey("MenuState"));
		}

		[Fact]
		public void ABigPictureCategoryFinishedHereShowsTheFinishedPicture()
		{
			TestKit kit = Open(9);
			// The count comes from the open scene, so the save has one entry per sequin of
			// category 9's picture.
			bool[] saved = Enumerable.Repeat(true, ColorsByNumbers.Instance.currentSequins.Count).ToArray();
			saved[0] = false;
			Serialization.SaveToBinary(Path.Combine(kit.Data, "Saves/ColorsByNumbers/Picture_9_1"), saved);
			kit = Open(9, kit.Data);
			Sequin last = ColorsByNumbers.Instance.currentSequins.Single(s => !s.success);
			// The unfilled sequin's number picks its colour before it is tapped.
			Pick(kit, int.Parse(last.number.GetComponent<TextMesh>().text));
			Vector3 p = Camera.main.WorldToScreenPoint(last.transform.position);
			kit.Run("down 0 " + (int)p.x + " " + (int)p.y, "up 0");
			// Category 9 has no achievement here; the picture still finishes.
			Assert.True(last.success && TestKit.Active("UI Root/Play"));
			Assert.Equal(Color.white, Camera.main.backgroundColor);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void KeysAboveCategoryTenAreSeparatedAndAShortSaveOfAFinishedPictureReadsAsDone()
		{
			TestKit kit = Open(11);
			Tap(kit, 7, 3);
			// Category 11 keys put underscores around category and picture, and one of four cells
			// is 25 percent.
			Assert.Contains("ColorsByNumbersProcent_11_1 = 25", kit.Run("prefs"));
			Tap(kit, 7, 4);
			Tap(kit, 8, 3);
			Tap(kit, 8, 4);
			Assert.Contains("ColorsByNumbersPrize_11_1 = 1", kit.Run("prefs"));
			// With the prize set, a save of two false values, shorter than the picture, loads with
			// every sequin filled.
			Serialization.SaveToBinary(Path.Combine(kit.Data, "Saves/ColorsByNumbers/Picture_11_1"), new bool[2]);
			string printed = Open(11, kit.Data).Run("prefs");
			Assert.True(ColorsByNumbers.Instance.currentSequins.All(s => s.success));
			Assert.True(TestKit.Find<Transform>("UI Root/Play").gameObject.activeSelf);
			Assert.Contains("AchieveCategoryWeapons = 1", printed);
		}

		[Fact]
		public void ArmedHintShowsThePickedColoursUnfilledSequins()
		{
			TestKit kit = Open(1);
			// The wrong mark on (7, 3) still counts as unfilled for the hint.
			Tap(kit, 7, 3);
			kit.Run("click UI Root/Hints/Hint");
			Assert.True(ColorsByNumbersHints.Instance.active);
			// Picking colour 2 while the hint is armed shows its unfilled cells in the hint
			// colour, leaves the other cells in the default colour, disarms the hint and leaves
			// the count label at 2.
			Pick(kit, 2);
			ColorsByNumbers paint = ColorsByNumbers.Instance;
			Assert.Equal(paint.hintColor, Shown(Seq(7, 4)));
			Assert.Equal(paint.hintColor, Shown(Seq(7, 3)));
			Assert.Equal(paint.defaultColor, Shown(Seq(1, 4)));
			Assert.False(ColorsByNumbersHints.Instance.active);
			Assert.Equal("2", TestKit.Find<UILabel>("UI Root/Hints/Hint/Count").text);
		}
	}
}
