using System.Collections;
using UnityEngine;

/// <summary>
/// The loading scene's label, animated while the next scene loads.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	public static LoadingScreen Instance;

	public UILabel label;
	public string text = "Loading";
	public float step = 0.2f;

	void Awake()
	{
		Instance = this;
	}

	public IEnumerator LabelUpdate()
	{
		for (int dots = 0; ; dots = (dots + 1) % 4) {
			label.text = text + new string('.', dots);
			yield return new WaitForSecondsRealtime(step);
		}
	}
}
