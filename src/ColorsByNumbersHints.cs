using UnityEngine;

/// <summary>
/// Hints for colours by numbers: the button arms a hint, and the next colour picked shows its
/// unfilled sequins in hintColor. Used hints come back one by one while the timer runs.
/// </summary>
public class ColorsByNumbersHints : MonoBehaviour
{
	public static ColorsByNumbersHints Instance;

	public UIButton button;
	public UIButton HintForAd;
	public UILabel countLabel;
	public int hints = 3;
	public int maxHints = 3;
	public float restoreTime = 60f;
	public bool stopTimer;
	public bool active;
	float timer;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (!stopTimer && hints < maxHints) {
			timer += Time.deltaTime;
			if (timer >= restoreTime) {
				timer = 0;
				hints++;
				UpdateButtons();
			}
		}
	}

	/// <summary>
	/// The hint button's click.
	/// </summary>
	public void ArmHint()
	{
		if (hints > 0) {
			active = true;
		}
	}

	public void UseHint(int number)
	{
		foreach (Sequin sequin in ColorsByNumbers.Instance.currentSequins) {
			if (!sequin.success && sequin.number.GetComponent<TextMesh>().text == number.ToString()) {
				sequin.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = ColorsByNumbers.Instance.hintColor;
				sequin.currentColor = ColorsByNumbers.Instance.hintColor;
			}
		}
		hints--;
		active = false;
		UpdateButtons();
	}

	void UpdateButtons()
	{
		if (countLabel != null) {
			countLabel.text = hints.ToString();
		}
		HintForAd.gameObject.SetActive(hints == 0 && !stopTimer);
	}
}
