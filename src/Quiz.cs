using UnityEngine;

/// <summary>
/// The quiz's stars, saved when its menu is left.
/// </summary>
public class Quiz : MonoBehaviour
{
	public static Quiz I;

	public int stars;

	void Awake()
	{
		I = this;
	}

	public void SaveStars()
	{
		PlayerPrefs.SetInt("QuizStars", stars);
	}
}
