using UnityEngine;

namespace SequinsPlayer
{
	/// <summary>
	/// The Main scene: the menu, the sequin board, the sequin pictures and presets, the
	/// colours-by-numbers picture select and the prize wheel. Each part is built in its own file.
	/// </summary>
	public static class MainScene
	{
		public static Camera MainCamera;
		public static Camera UiCamera;
		public static GameObject Ui;
		public static Game Game;
		// The main menu screen and the bonus panel (the prize wheel lives in it); parts add to them.
		public static GameObject Menu;
		public static GameObject BonusPanel;

		public static void Build()
		{
			MainCamera = Kit.Cam("Main Camera", new Vector3(0, 0, -10), 5, "MainCamera");
			Ui = Kit.UiRoot(out UiCamera);
			Game = Kit.Obj("Game").AddComponent<Game>();
			Game.UICam = UiCamera.gameObject;
			Menu = Kit.Obj("Menu", Ui);
			Game.mainPanel = Menu;
			BonusPanel = Kit.Obj("BonusPanel", Ui, false);
			GameObject controller = Kit.Obj("SceneController");
			SceneController scenes = controller.AddComponent<SceneController>();
			scenes.loadingScreen = Kit.Obj("LoadingScreen", Ui, false);
			Kit.Label("Label", scenes.loadingScreen, "Loading");
			Kit.Achievements(1, 5, 10);
			MainBoard.Build();
			MainSelect.Build();
			MainRoulette.Build();
			MainSmallParts.Build();
		}
	}
}
