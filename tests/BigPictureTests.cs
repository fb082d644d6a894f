/*
 * Drives the BigPicture scene through TestKit scripts of frames, touches and clicks, then checks
 * the GameManager, the scene tree, the saved PlayerPrefs and the printed output. Open picks the
 * category and the data folder before the kit starts the scene. Numbers reads the number labels
 * under PictureImporter, and Tap turns each label's world position into a screen touch on its
 * cell. Most tests run some frames first so the import finishes before anything is read. Every
 * test ends by requiring that the host logged no errors.
 */
using System;
using System.IO;
using System.Linq;
using CustomSequin;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Sharing the "player" collection keeps these tests from running alongside the other player
	/// test classes, which drive the same engine world.
	/// </summary>
	[Collection("player")]
	public class BigPictureTests
	{
		/// <summary>The BigPicture scene on picture 1 of the category, with a fresh data folder unless one is given.</summary>
		static TestKit Open(int category, string data = null)
		{
			// A random folder under the temp path gives each run its own saves, while passing a
			// previous kit's Data reopens the scene over what that kit saved.
			Application.persistentDataPath = data ?? Path.Combine(Path.GetTempPath(), "sequins-test-" + Path.GetRandomFileName());
			// The category preference is set before the kit loads the scene.
			PlayerPrefs.SetInt("BigPictureCategory", category);
			return new TestKit("BigPicture", Application.persistentDataPath);
		}

		static TextMesh[] Numbers(string text = null)
		{
			// The true argument includes inactive labels, and a given text keeps only labels
			// showing it; painted cells lose their labels, so the counts fall as cells are filled.
			return Host.FindPath("PictureImporter/Numbers").GetComponentsInChildren<TextMesh>(true).Where(n => text == null || n.text == text).ToArray();
		}

		/// <summary>Taps the cells showing that number (the numbers sit on their cells), one frame each.</summary>
		static void Tap(TestKit kit, string number, int count = int.MaxValue)
		{
			// The matching labels are collected once, before any tap, so labels that earlier taps
			// remove are still visited; count limits how many cells are tapped, in scene order.
			foreach (TextMesh n in Numbers(number).Take(count)) {
				Vector3 p = Camera.main.WorldToScreenPoint(n.transform.position);
				// Each tap is finger 0 down and up at the label's screen point, followed by one
				// frame so the game handles it before the next tap.
				kit.Run("down 0 " + (int)p.x + " " + (int)p.y, "up 0", "frames 1");
			}
		}

		[Fact]
		public void ImportShowsLoadingAndMakesCellsNumbersAndPalette()
		{
			TestKit kit = Open(9);
			// After one frame the loading overlay is up, and ten more frames finish the import and
			// hide it.
			kit.Run("frames 1");
			Assert.True(Host.FindPath("UI Root/Loading").activeSelf);
			kit.Run("frames 10");
			Assert.False(Host.FindPath("UI Root/Loading").activeSelf);
			GameManager gm = GameManager.instance;
			// Category 9 picture 1 has three colours of 60 cells each, so CellsToDraw is 60 + 60 +
			// 60 = 180, matching the 180 number labels.
			Assert.Equal(new[] { 60, 60, 60 }, gm.ColorsLeft);
			Assert.Equal(180, gm.CellsToDraw);
			Assert.True(gm.ProgressBarValue >= 0.99f);
			Assert.Equal(3, Host.FindPath("UI Root/Colors").transform.childCount);
			Assert.Equal("2", Host.FindPath("UI Root/Colors/Color2/Label").GetComponent<UILabel>().text);
			// The first palette entry is the byte colour (220, 40, 40), scaled to the 0..1 range
			// by dividing by 255.
			Assert.Equal(new Color(220, 40, 40, 255) / 255f, Host.FindPath("UI Root/Colors/Color1").GetComponent<PaletteSprite>().Color);
			Assert.Equal(180, Numbers().Length);
			Assert.Equal(60, Numbers("3").Length);
			Assert.Equal(16, Host.FindPath("PictureImporter/Picture").transform.childCount);
			// Sequin rows are a block narrower than the 16 blocks across.
			Assert.Equal(15 * 64, Host.FindPath("PictureImporter/Picture/Row0").GetComponent<SpriteRenderer>().sprite.texture.width);
			// The scene built again: only its own palette controller hears the palette.
			kit.Run("load BigPicture", "frames 10");
			// Exactly one OnPaletteClick listener on PaletteSprite after the reload shows that the
			// earlier scene's handler was replaced rather than added to.
			Assert.Equal(1, TestKit.Listeners(typeof(PaletteSprite), "OnPaletteClick"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ParserMergesNearColoursAndLeavesWhiteOut()
		{
			Color red = new Color(0.8f, 0.1f, 0.1f), grey = new Color(0.95f, 0.95f, 0.95f);
			// At tolerance 0.025, white is left out as -1, red and red * 0.99 share id 0, and the
			// light grey gets its own id 1.
			Assert.Equal(new[] { -1, 0, 0, 1 }, new PictureParser(new[] { Color.white, red, red * 0.99f, grey }, 0.025f).ids);
			// At 0.1 the grey also counts as white and is left out, so the tolerance sets both the
			// colour merging and how near white a colour is dropped.
			Assert.Equal(new[] { -1, 0, 0, -1 }, new PictureParser(new[] { Color.white, red, red * 0.99f, grey }, 0.1f).ids);
		}

		[Fact]
		public void PaintingFillsMatchingCellsAndMarksFinishedColourDone()
		{
			TestKit kit = Open(10);
			// A second manager is removed and counts nothing.
			new GameObject("GameManager2").AddComponent<GameManager>();
			kit.Run("frames 10");
			// The extra manager is gone after the import, so the counts below come only from the
			// scene's own instance.
			Assert.Null(Host.FindPath("GameManager2"));
			GameManager gm = GameManager.instance;
			// Category 10 picture 1 has 13 cells of colour 1 and 3 of colour 2, 16 in all.
			Assert.Equal(new[] { 13, 3 }, gm.ColorsLeft);
			Tap(kit, "1", 1);
			// No colour has been chosen yet, so a tap paints nothing.
			Assert.Equal(0, gm.PaintedCounter);
			kit.Run("click UI Root/Colors/Color2");
			Tap(kit, "1", 1);
			// With colour 2 current, tapping a cell numbered 1 leaves all 13 of its labels in
			// place.
			Assert.Equal(13, Numbers("1").Length);
			Tap(kit, "2");
			Assert.Equal(new[] { 13, 0 }, gm.ColorsLeft);
			Assert.Empty(Numbers("2"));
			// Three of 16 cells is 18.75 percent, saved under the category 10 picture 1 key as 18.
			Assert.Equal(18, PlayerPrefs.GetInt("ColorsByNumbersProcent101"));
			Texture2D row = Host.FindPath("PictureImporter/Picture/Row7").GetComponent<SpriteRenderer>().sprite.texture;
			// A pixel sampled from row 7's texture now holds colour 2's palette colour.
			Assert.Equal(Host.FindPath("UI Root/Colors/Color2").GetComponent<PaletteSprite>().Color, row.GetPixel(7 * 64 + 32, 64));
			Assert.True(Host.FindPath("UI Root/Colors/Color2/Done").activeSelf);
			Assert.False(Host.FindPath("UI Root/Colors/Color2/Label").activeSelf);
			// The finished colour is still the current one: a tap paints nothing.
			Tap(kit, "1", 1);
			Assert.Equal(3, gm.PaintedCounter);
			// Clicking the finished colour 2 after colour 1 leaves colour 1 current.
			kit.Run("click UI Root/Colors/Color1", "click UI Root/Colors/Color2");
			Assert.True(Host.FindPath("UI Root/Colors/Color1/Current").activeSelf);
			Assert.False(Host.FindPath("UI Root/Colors/Color2/Current").activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ProgressIsSavedAfterTheFirstCellAndRestored()
		{
			TestKit kit = Open(9);
			// 260 frames with nothing painted still write no save.
			kit.Run("frames 260");
			Assert.False(PlayerPrefs.HasKey("BigPictureSave9_Item1"));
			kit.Run("click UI Root/Colors/Color1");
			Tap(kit, "1", 1);
			// After the first painted cell, the save key appears within the next 250 frames.
			kit.Run("frames 250");
			Assert.True(PlayerPrefs.HasKey("BigPictureSave9_Item1"));
			Color[] painted = Host.FindPath("PictureImporter/Picture/Row0").GetComponent<SpriteRenderer>().sprite.texture.GetPixels();
			// Reopening over the same data folder restores the painted cell: one painted, 59 of
			// colour 1 left, 179 labels, and row 0's pixels as they were.
			kit = Open(9, kit.Data);
			kit.Run("frames 10");
			Assert.Equal(1, GameManager.instance.PaintedCounter);
			Assert.Equal(new[] { 59, 60, 60 }, GameManager.instance.ColorsLeft);
			Assert.Equal(179, Numbers().Length);
			Assert.Equal(painted, Host.FindPath("PictureImporter/Picture/Row0").GetComponent<SpriteRenderer>().sprite.texture.GetPixels());
			// An empty save loads nothing.
			GameManager.instance.LoadSave("");
			kit.Run("frames 1");
			Assert.False(Host.FindPath("UI Root/Loading").activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LastCellFinishesThePictureOnceAndItStaysFinished()
		{
			TestKit kit = Open(10);
			kit.Run("frames 10", "click UI Root/Colors/Color1");
			// Painting every colour-1 cell leaves the palette up, because colour 2 is still
			// unpainted.
			Tap(kit, "1");
			Assert.True(Host.FindPath("UI Root/Colors").activeSelf);
			kit.Run("click UI Root/Colors/Color2");
			Tap(kit, "2");
			// The last of the 16 cells hides the palette and sets the start achievement, percent
			// 100 and the prize.
			Assert.False(Host.FindPath("UI Root/Colors").activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("AchieveStartPaint"));
			Assert.Equal(100, PlayerPrefs.GetInt("ColorsByNumbersProcent101"));
			Assert.Equal(1, PlayerPrefs.GetInt("ColorsByNumbersPrize101"));
			kit.Run("frames 250");
			// After a wait for the save, the reopened picture stays finished: palette hidden, no
			// labels, all 16 painted, and the category achievement set.
			kit = Open(10, kit.Data);
			kit.Run("frames 10");
			Assert.False(Host.FindPath("UI Root/Colors").activeSelf);
			Assert.Empty(Numbers());
			Assert.Equal(16, GameManager.instance.PaintedCounter);
			Assert.Equal(1, PlayerPrefs.GetInt("AchieveCategoryBigVIP"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void APictureOfACategoryWithNoAchievementFinishesToo()
		{
			TestKit kit = Open(1);
			kit.Run("frames 10");
			// Colour buttons are named Color1 up to the palette size, and each colour's cells show
			// that same number, so choosing each in turn and tapping its number paints the whole
			// picture.
			for (int c = 1; c <= Host.FindPath("UI Root/Colors").transform.childCount; c++) {
				kit.Run("click UI Root/Colors/Color" + c);
				Tap(kit, c.ToString());
			}
			Assert.False(Host.FindPath("UI Root/Colors").activeSelf);
			Assert.Equal(1, PlayerPrefs.GetInt("ColorsByNumbersPrize11"));
			// The analytics event is read from the kit's printed output.
			Assert.Contains("Analytics: ColorsByNumbers_CategoryBig_CompleteLevel1", kit.Output.ToString());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PinchZoomsAndShowsNumbersOneFingerPansInsideTheEdges()
		{
			TestKit kit = Open(9);
			Transform cam = Camera.main.transform;
			// Two fingers 120 pixels apart start the pinch while the size is 10.24.
			kit.Run("frames 10", "down 0 300 640", "down 1 420 640");
			Assert.Equal(10.24f, Camera.main.orthographicSize, 3);
			// Each step zooms in a unit: six reach 4.24, past the edge size 4.62; a seventh would pass the minimum 4.
			for (int i = 1; i <= 7; i++) {
				kit.Run("move 0 " + (300 - 50 * i) + " 640", "move 1 " + (420 + 50 * i) + " 640", "frames 1");
			}
			Assert.Equal(4.24f, Camera.main.orthographicSize, 3);
			Assert.True(Host.FindPath("PictureImporter/Numbers").activeSelf);
			// Zoomed in, a pan goes at half speed; one off the picture is undone, one from a colour button does nothing.
			kit.Run("up 0", "up 1", "frames 1", "down 0 360 640", "move 0 260 640", "frames 1", "move 0 260 2000", "frames 1", "up 0", "frames 1");
			kit.Run("down 0 90 70", "move 0 60 70", "frames 1", "up 0", "frames 1");
			// Only the first drag moved the camera, and only its x and y are compared.
			Assert.Equal(new Vector2(0.5f, 0), (Vector2)cam.position);
			// Loading again, the importer holds the camera while it replaces the picture.
			GameManager.instance.LoadImage(256);
			kit.Run("down 0 360 640", "move 0 260 640", "frames 1", "up 0", "frames 10");
			Assert.Equal(0.5f, cam.position.x);
			Assert.Equal(16, Host.FindPath("PictureImporter/Picture").transform.childCount);
			Assert.Equal(3, Host.FindPath("UI Root/Colors").transform.childCount);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PhotoSavesTheScreenWithAToastAndBlocksItsButton()
		{
			TestKit kit = Open(9);
			// Two saves within a second keep two files.
			string printed = kit.Run("frames 10", "click UI Root/SaveButton", "frames 1", "click UI Root/SaveButton", "frames 1");
			// Splitting on the toast prefix and skipping the text before the first gives one chunk
			// per save, cut at its newline to leave only the path.
			string[] files = printed.Split("Toast: Capture image at ").Skip(1).Select(t => t.Split('\n')[0]).ToArray();
			Assert.Equal(2, files.Distinct().Count());
			Assert.StartsWith("/mnt/sdcard/Pictures/Sequins_", files[0]);
			Texture2D shot = new Texture2D(2, 2);
			// The second file decodes as an image 720 pixels wide; LoadImage replaces the 2x2
			// starting size.
			Assert.True(shot.LoadImage(File.ReadAllBytes(files[1])));
			Assert.Equal(720, shot.width);
			Array.ForEach(files, File.Delete);
			// Deleting the reported files must leave no PNG in the data folder.
			Assert.Empty(Directory.GetFiles(kit.Data, "*.png"));
			Assert.NotNull(Host.FindPath("Toast(Clone)"));
			kit.Run("click UI Root/PhotoButton", "frames 1");
			// The photo button's collider is off one frame after its click and back on six frames
			// later.
			Assert.False(Host.FindPath("UI Root/PhotoButton").GetComponent<BoxCollider>().enabled);
			kit.Run("frames 6");
			Assert.True(Host.FindPath("UI Root/PhotoButton").GetComponent<BoxCollider>().enabled);
			kit.Run("frames 100");
			// About a hundred frames later the toast is gone.
			Assert.Null(Host.FindPath("Toast(Clone)"));
			Assert.Empty(Host.Errors);
		}
	}
}
