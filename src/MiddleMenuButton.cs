/*
 * One mode button. A click raises onPress so MiddleMenu greys every button, then this button
 * whitens itself and saves its mode as current.
 */
using UnityEngine;

public class MiddleMenuButton : MonoBehaviour {

	public delegate void OnPress();
	public static event OnPress onPress;

	public UI2DSprite spriteScript;
	public int mode; 

	void OnEnable() {
		// Only the button matching the saved mode (default 0) highlights itself, and only once
		// MiddleMenu.Instance exists.
		if (PlayerPrefs.GetInt("MiddleMenuMode", 0) == mode) {
			if (MiddleMenu.Instance) {
				MiddleMenu.Instance.mode = mode;
				GetComponent<UI2DSprite>().color = Color.white; 
			}
		}
	}

	void OnClick() {
		onPress.Invoke();
		MiddleMenu.Instance.mode = mode;
		if (spriteScript == null) {
			spriteScript = GetComponent<UI2DSprite>();
		}
		spriteScript.color = Color.white;
		PlayerPrefs.SetInt("MiddleMenuMode", mode);
	}
}
