/*
 * Keeps a single mode button highlighted. Any MiddleMenuButton press greys all buttons, and
 * UpdateMenu restores the saved mode, whitens its button and has SelectGenerator show that mode's
 * items.
 */
using UnityEngine;

public class MiddleMenu : MonoBehaviour {
	public static MiddleMenu Instance;

	public UI2DSprite[] buttons;
	public int mode;
	
	void Awake () {
		Instance = this;
	}
	
	void Start () {
		MiddleMenuButton.onPress += TurnOff;
	}

	void OnDestroy () {
		MiddleMenuButton.onPress -= TurnOff;
	}

	public void TurnOff() {
		foreach (UI2DSprite button in buttons) {
			button.color = Color.grey;
		}
	}

	public void UpdateMenu() {
		if (PlayerPrefs.HasKey("MiddleMenuMode")) {
			mode = PlayerPrefs.GetInt("MiddleMenuMode");
		} else {
			mode = 0;
		}
		TurnOff();
		// The saved mode indexes buttons directly, so it must be below buttons.Length.
		buttons [mode].color = Color.white; 

        SelectGenerator.Instance.UpdateItemsAndShow(mode);
    }
}
