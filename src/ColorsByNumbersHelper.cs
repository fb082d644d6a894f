/*
 * Counts finished pictures per category from the prize keys that ColorsByNumbers writes to
 * PlayerPrefs. Category and item counts come either from the inspector fields or, with
 * useRewardController, from RewardedVideoController's lock lists. Start builds one snapshot list
 * per category, while CheckPaintedInCategory and CheckPaintedLevelByIndex recount live so that a
 * new prize is seen. The latter needs Start to have stored the AchieveManager first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Snapshot of one category: a flag per item and how many of those flags are set.
/// </summary>
[System.Serializable]
public class PaintedList {
	public int completeLevels = 0;
	public List<bool> levels = new List<bool>();
}

public class ColorsByNumbersHelper : MonoBehaviour
{
	public static ColorsByNumbersHelper Instance;

	public bool useRewardController = false;
	AchieveManager am;

	/// <summary>
	/// Item count for the category being scanned, overwritten by each scan.
	/// </summary>
	int forSteps = 0;

	/// <summary>
	/// Last level that CheckPaintedLevelByIndex passed; -1 until then.
	/// </summary>
	public int levelPainted = -1;

	public int categoryCnt = 7;
	public int maxItemsCnt = 20;
	public List<PaintedList> paintedList = new List<PaintedList>();

	List<ListOfList> lockItems = new List<ListOfList>();

	PaintedList tmpList = new PaintedList();

	private void Awake()
	{
		Instance = this;
	}
	void Start()
	{
		am = AchieveManager.Instance;

		if (useRewardController)
        {
			lockItems = RewardedVideoController.Instance.lockItems;
			categoryCnt = lockItems.Count;
        }

		CheckPaintedInAllCategories();
	}

	/// <summary>
	/// Appends one PaintedList per category, so a second call would add duplicates; j is zero-based
	/// while keys use j + 1, and items count from 1.
	/// </summary>
	void CheckPaintedInAllCategories()
    {
		for (int j = 0; j < categoryCnt; j++)
        {
			tmpList = new PaintedList();
			if (useRewardController)
			{
				forSteps = lockItems[j].listItems.Count;
			}
			else
			{
				forSteps = maxItemsCnt;
			}
			for (int i = 1; i <= forSteps; i++)
			{
				// Same key scheme as Ready: category 3, item 4 gives ColorsByNumbersPrize34, and
				// above category 10 the underscore form is used.
				string prizeKey = "ColorsByNumbersPrize" + (j + 1) + i;
				if (j + 1 > 10)
				{
					prizeKey = "ColorsByNumbersPrize_" + (j + 1) + "_" + i;
				}
				if (PlayerPrefs.HasKey(prizeKey))
				{
					tmpList.levels.Add(true);
					tmpList.completeLevels++;
				}
				else
                {
					tmpList.levels.Add(false);
				}
			}
			paintedList.Add(tmpList);
		}
    }

	/// <summary>
	/// categoryIndex is zero-based: 0 counts the keys of category 1, items 1 to forSteps.
	/// </summary>
	public int CheckPaintedInCategory(int categoryIndex)
    {
		int result = 0;
		if (useRewardController)
		{
			forSteps = lockItems[categoryIndex].listItems.Count;
		}
		else
		{
			forSteps = maxItemsCnt;
		}
		for (int i = 1; i <= forSteps; i++)
        {
			string prizeKey = "ColorsByNumbersPrize" + (categoryIndex + 1) + i;
			if (categoryIndex + 1 > 10)
			{
				prizeKey = "ColorsByNumbersPrize_" + (categoryIndex + 1) + "_" + i;
			}
			if (PlayerPrefs.HasKey(prizeKey))
			{
				result++;
			}
		}
		return result;
    }

	/// <summary>
	/// True when every category has at least as many finished pictures as the current level of
	/// PaintInAllCategories; a level of -1 always gives false. The prize keys are counted now, so a
	/// picture finished after Start is in the counts.
	/// </summary>
	public bool CheckPaintedLevelByIndex()
    {
		int maxLevel = am.GetCurrentAchieveLevel(AchieveManager.TypeAchive.PaintInAllCategories);
		if (maxLevel == -1)
		{
			return false;
		}
		for (int i = 0; i < categoryCnt; i++)
        {
			if (CheckPaintedInCategory(i) < maxLevel)
            {
				return false;
            }
        }
		levelPainted = maxLevel;
		return true;
	}
}
