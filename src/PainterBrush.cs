using UnityEngine;

/// <summary>
/// Keeps the brush colour that SetPainterSettings sends to its object.
/// </summary>
public class PainterBrush : MonoBehaviour
{
	public Color brushColor;

	void SetBrushColor(Color color)
	{
		brushColor = color;
	}
}
