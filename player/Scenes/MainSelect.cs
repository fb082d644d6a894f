using UnityEngine;

namespace SequinsPlayer
{
	/// <summary>
	/// The colours-by-numbers picture select: panel "ColorsByNumbers" (category tabs of MiddleMenu and
	/// the pooled grid of SelectGenerator), the lock item prefab, the lock data of RewardedVideoController,
	/// ColorsByNumbersHelper, the rate-us dialog; and panel "AllPictures", where SelectGeneratorCBN puts
	/// every category in one grid, as a scene using it instead would.
	/// </summary>
	public static class MainSelect
	{
		// Entries of categories 1-11 (the numbers ColorsByNumbers and BigPictureSettings know): 2 outgrows
		// the pool and ends with a collection item, 9 and 10 are big pictures.
		static readonly int[] Sizes = { 4, 12, 3, 3, 3, 3, 3, 3, 2, 2, 2 };

		public static void Build()
		{
			GameObject ui = MainScene.Ui, menu = MainScene.Menu;
			RewardedVideoController rvc = Kit.Obj("RewardedVideoController").AddComponent<RewardedVideoController>();
			Kit.Obj("ColorsByNumbersHelper").AddComponent<ColorsByNumbersHelper>().useRewardController = true;
			GameObject panel = Kit.Obj("ColorsByNumbers", ui, false);
			MainScene.Game.colorsByNumbersPanel = panel;
			Kit.Button("ColorsByNumbers", menu, 0, -100, MainScene.Game.ShowColorsByNumbers);
			Kit.Button("Back", panel, -280, 580, () => MainScene.Game.ShowMain(true));
			GameObject prefab = LockItem();

			SelectGenerator generator = Kit.Obj("SelectGenerator", panel).AddComponent<SelectGenerator>();
			generator.lockItemPrefab = prefab;
			generator.gridScript = Grid(panel, true);
			generator.maxItems = 6;
			generator.itemsSettings = generator.gameObject.AddComponent<SelectItemsSettings>();
			generator.itemsSettings.folder = "SelectIcons";
			MiddleMenu middle = Kit.Obj("MiddleMenu", panel).AddComponent<MiddleMenu>();
			middle.transform.localPosition = new Vector3(0, 480, 0);
			middle.buttons = new UI2DSprite[Sizes.Length];
			for (int c = 0; c < Sizes.Length; c++) {
				ListOfList list = new ListOfList { isBigPicture = c == 8 || c == 9 };
				ListItemSettingsCBN icons = new ListItemSettingsCBN { itemName = "Category" + (c + 1) };
				for (int i = 1; i <= Sizes[c]; i++) {
					list.listItems.Add(new ListItem());
					icons.settingsList.Add(new ItemSettingsCBN { activeIconName = "Picture" + i + "_1", inactiveIconName = "Picture" + i + "_2" });
				}
				rvc.lockItems.Add(list);
				generator.itemsSettings.selectItems.Add(icons);
				// The tab saves its mode before its button shows that category.
				UI2DSprite tab = Kit.Widget<UI2DSprite>("Tab" + (c + 1), middle.gameObject, c * 60 - 300, 0, 50, 50);
				tab.gameObject.AddComponent<BoxCollider>().size = new Vector3(50, 50, 0);
				tab.gameObject.AddComponent<MiddleMenuButton>().mode = c;
				tab.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(middle.UpdateMenu));
				middle.buttons[c] = tab;
			}
			// Locked on start: picture 1 of category 1 (also SelectGeneratorCBN's locked picture) by two
			// videos, picture 3 of category 6 for a price.
			ListItem video = rvc.lockItems[0].listItems[0], paid = rvc.lockItems[5].listItems[2];
			video.lockOnStart = paid.lockOnStart = true;
			video.videosToUnlock = 2;
			paid.typeLock = TypeLock.Price;
			paid.price = 100;
			rvc.lockItems[1].listItems[11].categoryItem = true;

			GameObject all = Kit.Obj("AllPictures", ui, false);
			Kit.Button("AllPictures", menu, 0, -250, () => { menu.SetActive(false); all.SetActive(true); });
			Kit.Button("Back", all, -280, 580, () => { all.SetActive(false); menu.SetActive(true); });
			SelectGeneratorCBN cbn = Kit.Obj("SelectGeneratorCBN", all).AddComponent<SelectGeneratorCBN>();
			cbn.lockItemPrefab = prefab;
			cbn.gridScript = Grid(all, false);
			for (int c = 1; c <= 4; c++) {
				cbn.categories.Add(new Category { number = c, numberOfElements = c < 4 ? 2 : 1 });
			}

			GameObject rateUs = Kit.Obj("RateUs", ui);
			rateUs.AddComponent<RateUsDialogTimer>().interval = 60;
			RateUsDialog dialog = rateUs.AddComponent<RateUsDialog>();
			dialog.dialog = Kit.Obj("Dialog", rateUs, false);
			Kit.Label("Text", dialog.dialog, "Do you like the pictures? Rate us!");
			Kit.Button("Close", dialog.dialog, 0, -100, dialog.Close);
		}

		/// <summary>The reference widget and the scroll view with its grid, three cells a row.</summary>
		static GridResizer Grid(GameObject panel, bool active)
		{
			UIWidget frame = Kit.Widget<UIWidget>("Frame", panel, 0, 0, 600, 900);
			GameObject scroll = Kit.Obj("Scroll", panel);
			scroll.transform.localPosition = new Vector3(-200, 360, 0);
			GameObject go = Kit.Obj("Grid", scroll, active);
			GridResizer resizer = go.AddComponent<GridResizer>();
			resizer.scroll = scroll.AddComponent<UIScrollView>();
			resizer.grid = go.AddComponent<UIGrid>();
			resizer.grid.maxPerLine = 3;
			resizer.widget = frame;
			resizer.SizeMultiplier = 0.3f;
			resizer.WidthMultiplier = 0.33f;
			resizer.HeightMultiplier = 0.36f;
			resizer.coliderSizeMultiplier = 1;
			resizer.coliders = true;
			return resizer;
		}

		/// <summary>
		/// Frame (child 0, SelectGeneratorCBN's sprite) and Icon (child 1, Item's), the percent label, the
		/// lock UI, the big-picture button with the BigPicture scene's loader, and the collection counter;
		/// a click runs Item.SaveIndex.
		/// </summary>
		static GameObject LockItem()
		{
			UIButton button = Kit.Button("LockItem", null, 0, 0);
			GameObject go = button.gameObject;
			CustomVideoCountLI lockItem = go.AddComponent<CustomVideoCountLI>();
			Item item = go.AddComponent<Item>();
			item.colorsByNumbersItem = true;
			button.onClick.Add(new EventDelegate(item.SaveIndex));
			Kit.Widget<UI2DSprite>("Frame", go);
			Kit.Widget<UI2DSprite>("Icon", go);
			item.procentLable = Kit.Label("Procent", go, "", 0, -40);
			item.procentObj = item.procentLable.gameObject;
			item.procentObj.SetActive(false);
			lockItem.localLockUI = Kit.Obj("Lock", go, false);
			GameObject big = Kit.Button("BigPictureButton", go, 30, -30).gameObject;
			big.AddComponent<BigPictureItem>();
			// A click stores the picture, then switches on the loader, which loads BigPicture as it starts.
			GameObject loader = Kit.Obj("BigPictureLoader", big, false);
			loader.AddComponent<LoadLevelOnStartAsync>().levelName = "BigPicture";
			big.AddComponent<UIButtonActivate>().target = loader;
			big.SetActive(false);
			Kit.Label("CounterLabel", Kit.Obj("CategoryContainer", go, false), "");
			return Host.Prefab(go);
		}
	}
}
