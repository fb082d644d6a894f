/*
 * Builds the BigPicture scene in code: a main camera, the NGUI root with a hidden loading label
 * and a palette grid, then GameManager, PictureImporter, BigPictureSettings, CameraController,
 * Controller and the photo buttons. Row, number, palette-entry and toast objects are built as
 * templates and handed to Host.Prefab, and the importer keeps the resulting prefabs. The importer
 * is the hub: GameManager, Controller and the camera controller are each given it or given to it,
 * and it receives the palette container and PaletteController.
 */
using CustomSequin;
using UnityEngine;

namespace SequinsPlayer
{
	/// <summary>
	/// The BigPicture scene: the chosen picture cut into rows of cells to paint by number, its palette,
	/// the loading screen, the camera that pinches and pans over it, and the photo buttons.
	/// </summary>
	public static class BigPictureScene
	{
		public static void Build()
		{
			Camera cam = Kit.Cam("Main Camera", new Vector3(0, 0, -10), 5, "MainCamera");
			// The UI camera is not kept here; UiRoot has already made it UICamera.currentCamera.
			GameObject ui = Kit.UiRoot(out _);
			Kit.Add<Pet.Analytics>(Kit.Obj("Analytics"));
			Kit.Add<AchieveManager>(Kit.Obj("AchieveManager"));
			GameObject loading = Kit.Obj("Loading", ui, false);
			Kit.Label("Label", loading, "Loading");
			GameObject colors = Kit.Obj("Colors", ui);
			// Palette cells are 90 pixels square and 7 to a line, so 14 colours fill two rows.
			colors.transform.localPosition = new Vector3(-270, -570, 0);
			UIGrid grid = Kit.Add<UIGrid>(colors);
			grid.cellWidth = grid.cellHeight = 90;
			grid.maxPerLine = 7;
			GameObject menu = Kit.Obj("MainMenu", ui);

			// Made in the order the scene holds them: Awake, OnEnable and Start run in this order.
			GameManager gm = Kit.Add<GameManager>(Kit.Obj("GameManager"));
			PictureImporter importer = gm.Importer = Kit.Add<PictureImporter>(Kit.Obj("PictureImporter"));
			importer.sequin = true;
			importer.blockSize = 64;
			GameObject row = Kit.Obj("Row");
			Kit.Add<SpriteRenderer>(row);
			Kit.Add<SpriteCell>(row);
			Kit.Add<BoxCollider>(row);
			importer.rowPrefab = Host.Prefab(row);
			GameObject number = Kit.Obj("Number");
			Kit.Add<TextMesh>(number);
			importer.numberPrefab = Host.Prefab(number);
			// The template is built with no parent, so it stays outside the UI root until
			// Host.Prefab takes it.
			UI2DSprite color = Kit.Widget<UI2DSprite>("Color", null, 0, 0, 80, 80);
			color.tag = "2D_UI";
			// The collider matches the widget's 80 by 80 size, so the whole swatch can be clicked.
			Kit.Add<BoxCollider>(color.gameObject).size = new Vector3(80, 80, 0);
			PaletteSprite palette = Kit.Add<PaletteSprite>(color.gameObject);
			palette.Current = Kit.Obj("Current", color.gameObject, false);
			palette.label = Kit.Label("Label", color.gameObject, "").gameObject;
			palette.done = Kit.Obj("Done", color.gameObject, false);
			importer.paletteSpritePrefab = Host.Prefab(color.gameObject);
			importer.cellMask = Kit.Blank(4, 4, "CellMask");
			importer.sortingObject = Kit.Obj("Picture", importer.gameObject).transform;
			importer.grid = Kit.Obj("Grid", importer.gameObject);
			Kit.Add<SpriteRenderer>(importer.grid).sprite = Kit.BlankSprite("Grid");
			importer.numbers = Kit.Obj("Numbers", importer.gameObject, false);
			importer.paletteContainer = colors.transform;
			importer.paletteController = Kit.Add<PaletteController>(Kit.Obj("PaletteController"));

			BigPictureSettings settings = Kit.Add<BigPictureSettings>(Kit.Obj("BigPictureSettings"));
			settings.pictureSettings.Add(new PictureSettings { blockCount = 256 });
			settings.pictureSettings.Add(new PictureSettings { blockCount = 256 });
			settings.loadingContainer = loading;
			settings.colorButtonsContainer = colors;

			// The same controller is both kept by the importer and given the main camera.
			CameraController camera = importer.cameraController = Kit.Add<CameraController>(Kit.Obj("CameraController"));
			camera.mainCamera = cam;
			camera.OrthoZoomSpeed = 0.5f;
			camera.CameraSpeed = 0.5f;

			Controller controller = Kit.Add<Controller>(Kit.Obj("Controller"));
			controller.gameManager = gm;
			controller.picImporter = importer;
			controller.MainMenu = menu;

			GameScript_Photo photo = Kit.Add<GameScript_Photo>(Kit.Obj("Photo"));
			photo.productName = "Sequins";
			photo.btnTakePicture = Kit.Button("PhotoButton", ui, 290, 570, photo.CapturePicture);
			// Both the photo button and the save button go into switchoffObjects, and each gets
			// the "2D_UI" tag in the loop below.
			photo.switchoffObjects = new[] { photo.btnTakePicture.gameObject, Kit.Button("SaveButton", ui, 170, 570, photo.CaptureDonePicture).gameObject };
			foreach (GameObject button in photo.switchoffObjects) {
				button.tag = "2D_UI";
			}
			UILabel toast = Kit.Label("Toast", null, "");
			Kit.Add<Toast>(toast.gameObject).label = toast;
			photo.toastPrefab = Host.Prefab(toast.gameObject);
		}
	}
}
