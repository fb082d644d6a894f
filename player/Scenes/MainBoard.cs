/*
 * Adds the sequin board and its menus to the Main scene, reading the Game, UI root and menu that
 * MainScene has already set. One mask array, loaded by shape name, is shared by Segmenting and by
 * the shape buttons, and the eight Colors feed both Game and the Make panel's colour buttons.
 * Buttons built by ItemButton call an Item method by name when clicked. Several lambdas read Game
 * fields such as currentMakedItem at click time rather than at build time.
 */
using UnityEngine;

namespace SequinsPlayer
{
	/// <summary>
	/// The sequin board and its menus: "Board" (Segmenting with the pattern, SequinsController),
	/// "Sounds", the pinch zoom on the main camera, the sequin pictures, shapes and the Make and Bonus
	/// buttons in the menu, "GamePanel" with the menu button, "MakePanel" (made presets, the colour
	/// buttons of both sides), "CellDialog" and the daily rewards window.
	/// </summary>
	public static class MainBoard
	{
		/// <summary>
		/// Eight colours; index i is both the tint and the indexColor of colour button i on each
		/// side, and the same array becomes game.colors and game.colors2.
		/// </summary>
		static readonly Color[] Colors = { Color.white, Color.red, new Color(1, 0.5f, 0), Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta };

		public static void Build()
		{
			Game game = MainScene.Game;
			GameObject ui = MainScene.Ui, menu = MainScene.Menu;

			GameObject board = new GameObject("Board", typeof(RectTransform));
			Segmenting segmenting = board.AddComponent<Segmenting>();
			Material[] mats = { Kit.Mat("Sequin Back"), Kit.Mat("Sequin"), Kit.Mat("Sequin Back 1"), Kit.Mat("Sequin 1") };
			segmenting.def = Kit.Pattern(board, 10, 10, mats, Kit.Mat("Shadow"));
			string[] shapes = { "Round", "Square" };
			Texture2D[] masks = new Texture2D[shapes.Length];
			for (int i = 0; i < shapes.Length; i++) {
				masks[i] = Resources.Load<Texture2D>("Masks/" + shapes[i]);
			}
			// One array is shared by all three fields, so index i names the same shape in each;
			// shape button i takes masks[i] the same way.
			segmenting.masks = segmenting.masks2 = segmenting.shadows = masks;
			// Sequins are 0.5 apart: the casts reach 0.45, 0.3 and 0.15 round the finger's path, and
			// z, z1 tilt the nearest ones 45-70 degrees, where the flip sound plays.
			SequinsController sequins = Kit.Board(board, segmenting.def, MainScene.MainCamera, 2.5f, 0.25f, Kit.Clip("Rustle", 1));
			sequins.startSound = Kit.Clip("Start");

			GameObject sounds = Kit.Obj("Sounds");
			sounds.AddComponent<SoundPlayer>();
			SequinsSoundController flips = sounds.AddComponent<SequinsSoundController>();
			flips.sequinsSounds = new[] { Kit.Clip("Flip1"), Kit.Clip("Flip2") };
			flips.sequins2Sounds = new[] { Kit.Clip("Tick1", 0.1f), Kit.Clip("Tick2", 0.1f) };

			OldSequinCameraController zoom = MainScene.MainCamera.gameObject.AddComponent<OldSequinCameraController>();
			zoom.mainCamera = MainScene.MainCamera;
			// The second camera starts at the main camera's position and is parented with its
			// world position kept.
			zoom.secondCamera = Kit.Cam("Second Camera", MainScene.MainCamera.transform.position, 5);
			zoom.secondCamera.transform.SetParent(MainScene.MainCamera.transform, true);
			zoom.OrthoZoomSpeed = 0.5f;
			zoom.CameraSpeed = 0.01f;

			Kit.Obj("TimeCounter").AddComponent<TimeCounter>();
			Kit.Obj("Quiz").AddComponent<Quiz>();
			game.colors = game.colors2 = Colors;
			game.presetName = "Preset";

			game.gamePanel = Kit.Obj("GamePanel", ui, false);
			UIButton button = Kit.Button("MenuButton", game.gamePanel, -300, 580);
			button.onClick.Add(new EventDelegate(button.gameObject.AddComponent<MenuButton>().UpdateMenu));
			game.menuBtn = button.gameObject;

			string[] pictures = { "heart", "star" };
			for (int i = 0; i < pictures.Length; i++) {
				// x = i * 200 - 100 puts "heart" at -100 and "star" at 100. Each picture has sides
				// "heart1" and "heart2", and the button shows "Sequins/heart1".
				Item item = ItemButton(pictures[i], menu, i * 200 - 100, 300, nameof(Item.SetTextures));
				item.folder = "Sequins";
				item.firstSide = pictures[i] + "1";
				item.secondSide = pictures[i] + "2";
				item.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Sequins/" + item.firstSide);
			}
			for (int i = 0; i < shapes.Length; i++) {
				// Shape buttons sit at -75 and 75, and their indexColor is the shape's index.
				Item shape = ItemButton(shapes[i], menu, i * 150 - 75, 160, nameof(Item.SetMask));
				shape.indexColor = i;
				shape.mask = shape.mask2 = shape.shadow = masks[i];
			}
			OpenBonusPanel bonus = Kit.Button("Bonus", menu, 250, 40).gameObject.AddComponent<OpenBonusPanel>();
			bonus.bonusPanel = MainScene.BonusPanel;
			bonus.active = true;
			Pet.DailyRewardsController daily = Kit.Obj("DailyRewardsController").AddComponent<Pet.DailyRewardsController>();
			GameObject window = daily.rewardsWindow = Kit.Obj("DailyRewards", ui, false);
			Kit.Label("Text", window, "Your daily reward");
			// The lambda captures window, so Close hides the rewards window it belongs to.
			Kit.Button("Close", window, 0, -100, () => window.SetActive(false));

			GameObject make = game.makePanel = Kit.Obj("MakePanel", ui, false);
			Kit.Button("Make", menu, -250, 40, game.ShowMake);
			Kit.Button("Back", make, -280, 580, () => game.ShowMain(true));
			ItemButton("New", make, 0, 440, nameof(Item.OpenMakeMenu));
			MakeGenerator generator = game.gameObject.AddComponent<MakeGenerator>();
			generator.presetName = game.presetName;
			generator.makeGrid = Kit.Obj("Presets", make);
			generator.makeGrid.transform.localPosition = new Vector3(-200, 300, 0);
			GridResizer resizer = generator.makeGridResizer = generator.makeGrid.AddComponent<GridResizer>();
			resizer.grid = generator.makeGrid.AddComponent<UIGrid>();
			resizer.grid.maxPerLine = 3;
			resizer.widget = Kit.Widget<UIWidget>("Frame", make, 0, 0, 600, 900);
			resizer.SizeMultiplier = 0.3f;
			resizer.WidthMultiplier = resizer.HeightMultiplier = 0.33f;
			resizer.coliderSizeMultiplier = 1;
			resizer.coliders = true;
			UIButton preset = Kit.Button("Preset", null, 0, 0);
			Item presetItem = preset.gameObject.AddComponent<Item>();
			presetItem.side1 = Kit.Widget<UITexture>("Side1", preset.gameObject, -25, 0, 50);
			presetItem.side2 = Kit.Widget<UITexture>("Side2", preset.gameObject, 25, 0, 50);
			// Every preset made from this template has its own Delete button, which opens the cell
			// dialog through ShowCellDialog.
			Kit.Button("Delete", preset.gameObject, 40, 40, presetItem.ShowCellDialog);
			generator.presetUIPrefab = Host.Prefab(preset.gameObject);

			// Side 1 (shown first) and side 0: a colour with the sequin texture Color/0 each.
			for (int side = 0; side < 2; side++) {
				// Side 0's row sits at y = -420 and side 1's at -300; colours run from x = -280 in
				// steps of 80, so colour 7 is at 280.
				GameObject row = Kit.Obj("Side" + side, make);
				GameObject[] buttons = new GameObject[Colors.Length];
				for (int i = 0; i < Colors.Length; i++) {
					Item color = ItemButton("Color" + i, row, i * 80 - 280, side * 120 - 420, nameof(Item.SetTexture));
					color.side = side;
					color.indexColor = i;
					color.folder = "Color";
					color.firstSide = "0";
					color.GetComponent<UI2DSprite>().color = Colors[i];
					color.lght = new[] { Kit.Obj("Light", color.gameObject, false) };
					buttons[i] = color.gameObject;
				}
				// Side 0's buttons go to selectColorBtns1 and side 1's to selectColorBtns.
				if (side == 0) {
					game.selectColorBtns1 = buttons;
				} else {
					game.selectColorBtns = buttons;
				}
			}

			GameObject dialog = game.cellDialog = Kit.Obj("CellDialog", ui, false);
			Kit.Label("Text", dialog, "Remove this preset?", 0, 100);
			// Remove acts on whatever game.currentMakedItem is when it is clicked, then hides the
			// dialog.
			Kit.Button("Remove", dialog, -100, 0, () => { game.currentMakedItem.RemoveItem(); dialog.SetActive(false); });
			Kit.Button("Cancel", dialog, 100, 0, () => dialog.SetActive(false));
		}

		/// <summary>
		/// EventDelegate keeps the Item and the method name, so the method is found by name on
		/// click; nameof keeps those names tied to real members.
		/// </summary>
		static Item ItemButton(string name, GameObject parent, float x, float y, string method)
		{
			UIButton button = Kit.Button(name, parent, x, y);
			Item item = button.gameObject.AddComponent<Item>();
			button.onClick.Add(new EventDelegate(item, method));
			return item;
		}
	}
}
