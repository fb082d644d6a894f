using System.Collections.Generic;
using UnityEngine;

namespace CustomSequin
{
	/// <summary>
	/// The palette of a picture, made from its block colours: near-identical colours share an entry,
	/// and colours within whiteRange of white get none (id -1).
	/// </summary>
	public class PictureParser
	{
		public List<Color> palette = new List<Color>();
		/// <summary>The palette index of each block colour given, -1 for white.</summary>
		public int[] ids;

		const float Near = 0.02f;

		public PictureParser(Color[] colors, float whiteRange)
		{
			ids = new int[colors.Length];
			for (int i = 0; i < colors.Length; i++) {
				Color c = colors[i];
				if (1 - Mathf.Min(c.r, c.g, c.b) <= whiteRange) {
					ids[i] = -1;
					continue;
				}
				ids[i] = palette.FindIndex(p => Mathf.Abs(p.r - c.r) <= Near && Mathf.Abs(p.g - c.g) <= Near && Mathf.Abs(p.b - c.b) <= Near);
				if (ids[i] < 0) {
					ids[i] = palette.Count;
					palette.Add(c);
				}
			}
		}

		public Color GetColorByPaletteIndex(int index)
		{
			return palette[index];
		}
	}
}
