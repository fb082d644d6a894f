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

		public static void Build()
		{
			MainCamera = Kit.Cam("Main Camera", new Vector3(0, 0, -10), 5, "MainCamera");
			Ui = Kit.UiRoot(out UiCamera);
			Game = Kit.Obj("Game").AddComponent<Game>();
			Game.UICam = UiCamera.gameObject;
			GameObject controller = Kit.Obj("SceneController");
			SceneController scenes = controller.AddComponent<SceneController>();
			scenes.loadingScreen = Kit.Obj("LoadingScreen", Ui, false);
			Kit.Label("Label", scenes.loadingScreen, "Loading");
			Kit.Obj("AchieveManager").AddComponent<AchieveManager>();
			MainBoard.Build();
			MainSelect.Build();
			MainRoulette.Build();
			MainSmallParts.Build();
		}
	}
}
