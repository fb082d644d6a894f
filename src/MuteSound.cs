/*
 * Mute toggle whose state is kept in MusicIsMuted. When aSource is set only that source is muted;
 * otherwise the global AudioListener volume is set to 0 or 1.
 */
using UnityEngine;

public class MuteSound : MonoBehaviour
{
	public AudioSource aSource;
	public Sprite soundOn;
	public Sprite soundOff;

	private UI2DSprite buttonSprite;
	private bool isMuted;

	void OnEnable()
	{
		buttonSprite = GetComponent<UI2DSprite>();
		// Audio is changed here only in the muted case; when unmuted only the sprite is set and
		// the volume is left as it was.
		if (PlayerPrefs.GetInt("MusicIsMuted", 0) == 1) {
			isMuted = true;
			if (aSource) {
				aSource.mute = isMuted;
			} else {
				AudioListener.volume = isMuted ? 0 : 1;
			}

			buttonSprite.sprite2D = soundOff;
		} else {
			buttonSprite.sprite2D = soundOn;
		}
	}

    void OnClick() {
        ToggleMusic();
    }

	private void ToggleMusic()
	{
		if (!isMuted) {
			isMuted = true;
			PlayerPrefs.SetInt("MusicIsMuted", 1);

            buttonSprite.sprite2D = soundOff;
       	}
		else {
			isMuted = false;
			PlayerPrefs.SetInt("MusicIsMuted", 0);

            buttonSprite.sprite2D = soundOn;
		}

		if (aSource) {
			aSource.mute = isMuted;
		} else {
			AudioListener.volume = isMuted ? 0 : 1;
		}
	}
}
