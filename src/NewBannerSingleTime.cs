/*
 * A "new" banner that stays until RemoveBanner first runs. The prefPrefix-scoped flag then
 * destroys it on every later Awake.
 */
using UnityEngine;

public class NewBannerSingleTime : MonoBehaviour
{
    public string prefPrefix;

	void Awake () {
		if (PlayerPrefs.HasKey(prefPrefix + "SingleTimeNewBanner")) {
			Destroy(gameObject);
		}
	}

	public void RemoveBanner()
	{
		if (!PlayerPrefs.HasKey(prefPrefix + "SingleTimeNewBanner")) {
			PlayerPrefs.SetInt(prefPrefix + "SingleTimeNewBanner", 1);
			Destroy(gameObject);
		}
	}
}
