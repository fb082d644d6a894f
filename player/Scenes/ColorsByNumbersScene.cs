using UnityEngine;

namespace SequinsPlayer
{
	/// <summary>
	/// The ColorsByNumbers scene: the sequin board the chosen picture is painted on, the palette of
	/// numbered pickers, the hint button, and the play and select buttons shown once it is done.
	/// </summary>
	public static class ColorsByNumbersScene
	{
		public static void Build()
		{
			Camera cam = Kit.Cam("Main Camera", new Vector3(0, 0, -10), 4.5f, "MainCamera");
			Camera second = Kit.Cam("Second Camera", cam.transform.position, 4.5f);
			second.transform.SetParent(cam.transform, true);
			// The pinch zoom; its pan is left to ColorsByNumbers, which pans and clamps the zoomed view.
			OldSequinCameraController zoom = Kit.Add<OldSequinCameraController>(cam.gameObject);
			zoom.mainCamera = cam;
			zoom.secondCamera = second;
			zoom.OrthoZoomSpeed = 0.5f;
			GameObject ui = Kit.UiRoot(out Camera uiCam);
			Kit.Add<SoundPlayer>(Kit.Obj("SoundPlayer"));
			SequinsSoundController sounds = Kit.Add<SequinsSoundController>(Kit.Obj("SequinsSounds"));
			sounds.sequinsSounds = new[] { Kit.Clip("sequin") };
			sounds.sequins2Sounds = new[] { Kit.Clip("sequin2") };
			Kit.Add<Pet.Analytics>(Kit.Obj("Analytics"));
			Kit.Add<SceneController>(Kit.Obj("SceneController"));
			Kit.Achievements(1, 2, 3);
			Game game = Kit.Add<Game>(Kit.Obj("Game"));
			game.UICam = uiCam.gameObject;
			game.menuState = Game.MenuState.ColorsByNumbers;

			// The board: its sequins sample the picture, even rows with "Sequin", odd rows with "Sequin 1".
			Material[] mats = { Kit.Mat("Side"), Kit.Mat("Sequin"), Kit.Mat("Side 1"), Kit.Mat("Sequin 1") };
			Segmenting segmenting = Kit.Add<Segmenting>(Kit.Obj("Segmenting"));
			segmenting.def = Kit.Pattern(segmenting.gameObject, 9, 14, mats, Kit.Mat("Shadow"));
			Kit.Board(new GameObject("Board", typeof(RectTransform)), segmenting.def, cam, 0.5f, 0.5f, Kit.Clip("loop"));

			// Made before ColorsByNumbers, so it has started when a picture finishes at its start.
			Kit.Add<ColorsByNumbersHelper>(Kit.Obj("ColorsByNumbersHelper"));
			ColorsByNumbers paint = Kit.Add<ColorsByNumbers>(Kit.Obj("ColorsByNumbers"));
			paint.mainCam = cam;
			paint.secCam = second;
			paint.UICam = uiCam;
			paint.materials = new[] { mats[1], mats[3], mats[0], mats[2] };
			paint.multiplier = Color.white;
			paint.wrong = Color.grey;
			paint.defaultColor = new Color(0.85f, 0.85f, 0.85f);
			paint.hintColor = new Color(1, 1, 0.5f);

			// The palette: a picker per colour, laid out by the grid.
			UIWidget palette = Kit.Widget<UIWidget>("Palette", ui, -300, -570, 720);
			GridResizer resizer = Kit.Add<GridResizer>(palette.gameObject);
			resizer.grid = Kit.Add<UIGrid>(palette.gameObject);
			resizer.widget = palette;
			resizer.SizeMultiplier = 0.1f;
			resizer.WidthMultiplier = resizer.HeightMultiplier = 0.12f;
			resizer.coliders = true;
			resizer.coliderSizeMultiplier = 1;
			paint.pickerGridObjs = new[] { palette.gameObject };
			UIButton picker = Kit.Button("Picker", null, 0, 0);
			Item item = Kit.Add<Item>(picker.gameObject);
			item.side = item.flag = 1;
			Kit.Label("Number", picker.gameObject, "");
			item.lght = new[] { Kit.Obj("Highlight", picker.gameObject, false) };
			Kit.Obj("Done", picker.gameObject, false);
			picker.onClick.Add(new EventDelegate(item.SetColor));
			picker.onClick.Add(new EventDelegate(item.UpdateLight));
			paint.pickerPrefab = Host.Prefab(picker.gameObject);
			GameObject number = Kit.Obj("Number");
			Kit.Add<TextMesh>(number).transform.position = new Vector3(0, 0, -0.1f);
			paint.number = Host.Prefab(number);

			ColorsByNumbersHints hints = Kit.Add<ColorsByNumbersHints>(Kit.Obj("Hints", ui));
			hints.button = Kit.Button("Hint", hints.gameObject, 300, 580, hints.ArmHint);
			hints.countLabel = Kit.Label("Count", hints.button.gameObject, "3");
			hints.HintForAd = Kit.Button("HintForAd", hints.gameObject, 300, 580);
			hints.HintForAd.gameObject.SetActive(false);

			// Shown when the picture is done: play flips the board, select opens the way back to the menu.
			paint.playBtn = Kit.Button("Play", ui, -150, -570, paint.Play).gameObject;
			paint.selectBtn = Kit.Button("Select", ui, 150, -570, paint.ShowSelect).gameObject;
			paint.playBtn.SetActive(false);
			paint.selectBtn.SetActive(false);
			GameObject select = Kit.Obj("SelectPanel", ui, false);
			UIButton menu = Kit.Button("Menu", select, 0, 0);
			menu.onClick.Add(new EventDelegate(Kit.Add<MenuButton>(menu.gameObject).UpdateMenu));
			paint.selectObjs = new[] { select };
		}
	}
}
