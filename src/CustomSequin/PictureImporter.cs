using System.Collections;
using UnityEngine;

namespace CustomSequin
{
	/// <summary>
	/// Turns a picture into rows of cells to paint by number.
	/// </summary>
	public class PictureImporter : MonoBehaviour
	{
		public delegate void HoldAction(bool hold);
		public static event HoldAction OnHold;
		public delegate void LoadPartAction(float part);
		public static event LoadPartAction OnLoadPart;
		public delegate void ImporterAction();
		public static event ImporterAction OnPaintingEnd;
		public static event ImporterAction OnReset;
		public static event ImporterAction OnColorDone;

		public float whiteRange;
		public bool sequin;
		public int _blockCountX;
		public int _blockCountY;

		public IEnumerator ImportEnumerator(Texture2D source, int blockCount)
		{
			yield return null;
		}

		public IEnumerator ImportFromSave(string matrix, string palette, int x, int y, bool sequin)
		{
			yield return null;
		}

		public string GetInfoMatrixInJSON()
		{
			return "";
		}

		public string GetPaletteInJSON()
		{
			return "";
		}

		public void ResetImporter()
		{
		}
	}
}
