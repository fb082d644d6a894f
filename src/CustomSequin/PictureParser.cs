using UnityEngine;

namespace CustomSequin
{
	/// <summary>
	/// The palette of a picture, made from its block colours.
	/// </summary>
	public class PictureParser
	{
		public Color GetColorByPaletteIndex(int index)
		{
			return Color.white;
		}
	}
}
