/*
 * Swaps a tab between its on and off sprites. When a UIButton is present its normal sprite changes
 * too, so the idle button shows the same look. The parameterless wrappers let UI events call it.
 */
using UnityEngine;

public class Tab : MonoBehaviour 
{
	public Sprite spriteOn;
	public Sprite spriteOff;

	public void TabSetActive(bool isOn)
	{
		GetComponent<UI2DSprite>().sprite2D = isOn ? spriteOn : spriteOff;
		if (GetComponent<UIButton>() != null) {
			GetComponent<UIButton>().normalSprite2D = isOn ? spriteOn : spriteOff;
		}
	}

	public void TabSetActive_True()
	{
		TabSetActive(true);
	}
	
	public void TabSetActive_False()
	{
		TabSetActive(false);
	}
}
