using UnityEngine;

/// <summary>
/// A short message that goes away by itself after lifetime seconds.
/// </summary>
public class Toast : MonoBehaviour
{
	public UILabel label;
	public float lifetime = 2f;

	public void SetText(string text)
	{
		label.text = text;
		Debug.Log("Toast: " + text);
		Invoke("Hide", lifetime);
	}

	void Hide()
	{
		Destroy(gameObject);
	}
}
