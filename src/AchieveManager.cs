/*
 * Keeps a running count for each achievement type in PlayerPrefs and finds, from the achieves
 * list, the next level target that the count has not reached yet.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved progress per achievement and its level targets.
/// </summary>
public class AchieveManager : MonoBehaviour
{
	public static AchieveManager Instance;

	public enum TypeAchive
	{
		StartPaint, PaintInAllCategories, CategoryAnimals, CategoryFruits, CategoryPeople, CategoryForms,
		CategoryTransport, CategoryPremium, CategoryPopArt, CategoryGOT, CategoryWeapons, CategoryBig,
		CategoryBigVIP, SpinWheel
	}

	[System.Serializable]
	public class Achieve
	{
		public TypeAchive type;
		public int[] levels;
	}

	public List<Achieve> achieves = new List<Achieve>();

	void Awake()
	{
		Instance = this;
	}

	public static string ProgressKey(TypeAchive type)
	{
		return "Achieve" + type;
	}

	public void AddLevel(TypeAchive type, int n)
	{
		// The target is read before the count grows, so the log below reports the level that was
		// pending. A jump past several targets reports only the first of them.
		int target = GetCurrentAchieveLevel(type);
		int progress = PlayerPrefs.GetInt(ProgressKey(type), 0) + n;
		PlayerPrefs.SetInt(ProgressKey(type), progress);
		Debug.Log("Achievement " + type + ": " + progress);
		if (target != -1 && progress >= target) {
			Debug.Log("Achievement " + type + " reached level " + target);
		}
	}

	/// <summary>
	/// The target of the first level not yet reached, or -1 once all are reached.
	/// </summary>
	public int GetCurrentAchieveLevel(TypeAchive type)
	{
		int progress = PlayerPrefs.GetInt(ProgressKey(type), 0);
		foreach (Achieve achieve in achieves) {
			if (achieve.type == type) {
				// Levels are checked in list order, and the first one above the progress wins.
				// With levels 1, 5, 10 and progress 5, the result is 10.
				foreach (int level in achieve.levels) {
					if (progress < level) {
						return level;
					}
				}
			}
		}
		return -1;
	}
}
