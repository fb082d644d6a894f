using UnityEngine;

/// <summary>
/// The rate-us dialog; showing it starts the timer again.
/// </summary>
public class RateUsDialog : MonoBehaviour
{
	public static RateUsDialog Instance;

	public GameObject dialog;

	void Awake()
	{
		Instance = this;
	}

	public void ShowRateUsDialog()
	{
		dialog.SetActive(true);
		RateUsDialogTimer.Instance.Restart();
	}

	public void Close()
	{
		dialog.SetActive(false);
	}
}
