using UnityEngine;

namespace SequinsPlayer
{
	public static class BigPictureScene
	{
		public static void Build()
		{
			Kit.Cam("Main Camera", new Vector3(0, 0, -10), 5, "MainCamera");
		}
	}
}
