using UnityEngine;

namespace SequinsPlayer
{
	/// <summary>
	/// The scenes, built in code as their scene files would hold them.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			Host.Scenes["Main"] = MainScene.Build;
			Host.Scenes["ColorsByNumbers"] = ColorsByNumbersScene.Build;
			Host.Scenes["BigPicture"] = BigPictureScene.Build;
			Host.Scenes["Loading"] = LoadingScene.Build;
		}
	}
}
