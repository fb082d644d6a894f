/*
 * Destroys each listed GameObject with Unity's Destroy, then clears the list so that it keeps no
 * destroyed references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalleTix
{
	public static class ListOperations
	{
		public static void DestroyListObjects(List<GameObject> objects)
		{
			foreach (GameObject obj in objects) {
				Object.Destroy(obj);
			}
			objects.Clear();
		}
	}
}
