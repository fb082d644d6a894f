/*
 * Drives the picture-select panel of Main through UI paths. Category tabs refill a pool of items,
 * saved PlayerPrefs progress appears as icons and percentages, and picks either load a scene or
 * first show the rate-us dialog. It also checks that locked items refuse clicks and that the grid
 * sizes its cells. Open sets prefs before the panel opens, so items read them when they are built.
 * Passing kit.Data restarts on the same saved data folder.
 */
using System.Linq;
using SequinsPlayer;
using UnityEngine;
using Xunit;

namespace Tests
{
	[Collection("player")]
	public class SelectTests
	{
		/// <summary>
		/// Grid ends in a slash so that item names can be appended directly.
		/// </summary>
		const string Panel = "UI Root/ColorsByNumbers/", Grid = Panel + "Scroll/Grid/";

		/// <summary>Starts Main with these prefs, opens the picture select and lets the pool of 6 fill.</summary>
		static TestKit Open(string data = null, params string[] keys)
		{
			TestKit kit = new TestKit("Main", data);
			// Each key has the form Name=Value; a value that is not an integer makes int.Parse
			// throw.
			foreach (string key in keys) PlayerPrefs.SetInt(key.Split('=')[0], int.Parse(key.Split('=')[1]));
			kit.Run("frames 1", "click UI Root/Menu/ColorsByNumbers", "frames 4");
			return kit;
		}


		[Fact]
		public void TabsShowTheirCategoryInThePool()
		{
			TestKit kit = Open();
			SelectGenerator generator = SelectGenerator.Instance;
			// In the default tab only the first four of the six pooled items are shown.
			Assert.Equal(new[] { true, true, true, true, false, false }, generator.levelItems.Select(i => i.lockItem.gameObject.activeSelf));
			kit.Run("click " + Panel + "MiddleMenu/Tab2");
			// Tab2 is saved as MiddleMenuMode 1.
			Assert.Equal(1, PlayerPrefs.GetInt("MiddleMenuMode"));
			Assert.All(MiddleMenu.Instance.buttons, b => Assert.Equal(b.name == "Tab2" ? Color.white : Color.grey, b.color));
			// Category 2 grows the pool to twelve shown items.
			Assert.Equal(12, generator.levelItems.Count(i => i.lockItem.gameObject.activeSelf));
			// The last item counts finished pictures of its category, none so far.
			Assert.Equal("0/10", TestKit.Find<UILabel>(Grid + "LockItemVideo11/CategoryContainer/CounterLabel").text);
			Assert.False(TestKit.Active(Grid + "LockItemVideo10/CategoryContainer") || TestKit.Active(Grid + "LockItemVideo0/BigPictureButton"));
			kit.Run("click " + Panel + "MiddleMenu/Tab9");
			Assert.True(TestKit.Active(Grid + "LockItemVideo1/BigPictureButton"));
			kit.Run("click " + Panel + "MiddleMenu/Tab2");
			// Main built again by the board's menu button: only the new menu hears its tabs.
			kit.Run("click " + Panel + "Back", "click UI Root/Menu/heart", "click UI Root/GamePanel/MenuButton", "frames 2", "click UI Root/Menu/ColorsByNumbers", "frames 1");
			// Listeners reads the static onPress delegate; one handler means the first menu's
			// buttons let go of it.
			Assert.Equal(1, TestKit.Listeners(typeof(MiddleMenuButton), "onPress"));

			// Ten finished pictures of category 2 open its collection item; the saved tab shows again.
			for (int i = 1; i <= 10; i++) PlayerPrefs.SetInt("ColorsByNumbersPrize2" + i, 1);
			// Reopening on the same data restores MiddleMenuMode 1, so the twelve items of
			// category 2 come back.
			Open(kit.Data);
			Assert.Equal(12, SelectGenerator.Instance.levelItems.Count);
			Assert.False(TestKit.Active(Grid + "LockItemVideo11/CategoryContainer"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ItemsShowTheirProgressUnderBothKeyForms()
		{
			// The joined form puts category then picture: Prize11 is category 1 picture 1, and
			// Procent12 gives its picture 2 at 30 percent.
			TestKit kit = Open(null, "ColorsByNumbersPrize11=1", "ColorsByNumbersProcent12=30", "ColorsByNumbersPrize111=1", "ColorsByNumbersProcent_11_1=55");
			Assert.Equal("Picture1_1", TestKit.Find<UI2DSprite>(Grid + "LockItemVideo0/Icon").sprite2D.name);
			Assert.Equal("30%", TestKit.Find<UILabel>(Grid + "LockItemVideo1/Procent").text);
			// A percentage label shows only where a percentage is saved; picture 3 has none.
			Assert.True(TestKit.Active(Grid + "LockItemVideo1/Procent") && !TestKit.Active(Grid + "LockItemVideo2/Procent"));
			// Category 11 reads "_11_1": the "111" key (category 1, picture 11) is not its prize.
			kit.Run("click " + Panel + "MiddleMenu/Tab11");
			Assert.Equal("Picture1_2", TestKit.Find<UI2DSprite>(Grid + "LockItemVideo0/Icon").sprite2D.name);
			Assert.Equal("55%", TestKit.Find<UILabel>(Grid + "LockItemVideo0/Procent").text);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PickingAPictureLoadsItOrAsksForARating()
		{
			TestKit kit = Open();
			kit.Run("click " + Panel + "MiddleMenu/Tab9", "click " + Grid + "LockItemVideo1/BigPictureButton", "frames 3");
			// The second item, index 1 in the grid, is saved as picture 2 of category 9.
			Assert.Equal((2, 9), (PlayerPrefs.GetInt("BigPictureIndex"), PlayerPrefs.GetInt("BigPictureCategory")));
			Assert.Equal("BigPicture", Host.ActiveScene);
			Assert.Equal("Category9_Item2", CustomSequin.GameManager.instance.SourceImage.name);
			kit = Open();
			kit.Run("click " + Panel + "MiddleMenu/Tab3", "click " + Grid + "LockItemVideo1");
			Assert.Equal((2, 3), (PlayerPrefs.GetInt("ColorsByNumbersIndex"), PlayerPrefs.GetInt("ColorsByNumbersCategory")));
			// The loading screen shows first, and the scene changes one frame later.
			Assert.True(TestKit.Active("UI Root/LoadingScreen"));
			Assert.Empty(Host.Errors);
			kit.Run("frames 1");
			Assert.Equal("ColorsByNumbers", Host.ActiveScene);

			// After a minute the rate-us dialog comes first; closed, the next pick loads.
			kit = Open();
			// At the 50 frames a second seen in the FPS check, 3000 frames make the minute.
			kit.Run("frames 3000", "click " + Grid + "LockItemVideo2", "frames 1");
			Assert.True(TestKit.Active("UI Root/RateUs/Dialog"));
			kit.Run("click UI Root/RateUs/Dialog/Close", "click " + Grid + "LockItemVideo2", "frames 1");
			Assert.Equal("ColorsByNumbers", Host.ActiveScene);
		}

		[Fact]
		public void AllPicturesLinkTheFourthCategoryOnIntoTheFirstLockList()
		{
			TestKit kit = new TestKit("Main");
			kit.Run("frames 1", "click UI Root/Menu/AllPictures", "frames 5");
			SelectGeneratorCBN cbn = TestKit.Find<SelectGeneratorCBN>("UI Root/AllPictures/SelectGeneratorCBN");
			// The first three categories give two pictures each and category 4 gives one.
			Assert.Equal(new[] { 1, 1, 2, 2, 3, 3, 4 }, cbn.levelItems.Select(i => i.settingsItem.category));
			Assert.Equal(6, cbn.levelItems.Count(i => i.lockItem.available));
			// The seventh item is the very object held by the rewarded-video controller's first
			// lock list.
			Assert.Same(cbn.levelItems[6].lockItem, RewardedVideoController.Instance.lockItems[0].listItems[0].lockItem);
			Assert.False(cbn.levelItems[6].lockItem.GetComponent<Collider>().enabled);
			// The clone path reaches a category 1 picture, so the click saves category 1.
			kit.Run("click UI Root/AllPictures/Scroll/Grid/LockItem(Clone)");
			Assert.Equal(1, PlayerPrefs.GetInt("ColorsByNumbersCategory"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HelperCountsFinishedPicturesAgainstTheAchieveLevel()
		{
			TestKit kit = new TestKit("Main");
			// Picture 1 is finished in each of categories 1 to 10 (Prize11 up to Prize101), and
			// the underscore key covers category 11.
			for (int c = 1; c <= 10; c++) PlayerPrefs.SetInt("ColorsByNumbersPrize" + c + "1", 1);
			PlayerPrefs.SetInt("ColorsByNumbersPrize_11_2", 1);
			kit.Run("frames 1");
			ColorsByNumbersHelper helper = ColorsByNumbersHelper.Instance;
			Assert.All(helper.paintedList, p => Assert.Equal(1, p.completeLevels));
			// With one picture done everywhere, the check passes while the achievement is still
			// below that level.
			Assert.True(helper.CheckPaintedLevelByIndex());
			Assert.Equal(1, helper.levelPainted);
			AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.PaintInAllCategories, 1);
			// Once the achievement holds level 1, the same progress no longer passes.
			Assert.False(helper.CheckPaintedLevelByIndex());
		}

		[Fact]
		public void LockedItemsStayLocked()
		{
			TestKit kit = Open();
			// A priced item in category 6 ignores the click and keeps its lock.
			Assert.Contains("takes no clicks", kit.Run("click " + Panel + "MiddleMenu/Tab6", "click " + Grid + "LockItemPrice2"));
			Assert.True(TestKit.Active(Grid + "LockItemPrice2/Lock"));
			kit.Run("click " + Panel + "MiddleMenu/Tab1");
			kit = Open(kit.Data);
			// After the restart no pick is stored, since the item refused the click.
			Assert.Contains("takes no clicks", kit.Run("click " + Grid + "LockItemVideo0"));
			Assert.False(PlayerPrefs.HasKey("ColorsByNumbersIndex"));
		}

		[Fact]
		public void GridResizerSizesItemsAndCellsFromTheFrame()
		{
			Open();
			GridResizer resizer = SelectGenerator.Instance.gridScript;
			Transform item = resizer.transform.GetChild(3);
			// The cell width of 198 and height of 216 are 1.1 and 1.2 times the 180-wide item.
			Assert.Equal((180, 198f, 216f), (resizer.itemsWidgets[3].width, resizer.grid.cellWidth, resizer.grid.cellHeight));
			Assert.Equal(new Vector3(180, 180, 0), item.GetComponent<BoxCollider>().size);
			// Child 3 lies at x 0, one cell height (216) below the first row.
			Assert.Equal(new Vector3(0, -216, 0), item.localPosition);
		}
	}
}
