using UnityEngine;

namespace SequinsPlayer
{
	/// <summary>The Loading scene: it loads Main while its label animates.</summary>
	public static class LoadingScene
	{
		public static void Build()
		{
			Kit.Cam("Main Camera", new Vector3(0, 0, -10), 5, "MainCamera");
			LoadingScreen screen = Kit.Add<LoadingScreen>(Kit.Obj("LoadingScreen", Kit.UiRoot(out _)));
			screen.label = Kit.Label("Label", screen.gameObject, "Loading");
			Kit.Add<LoadLevelOnStartAsync>(Kit.Obj("Loader")).levelName = "Main";
		}
	}
}
