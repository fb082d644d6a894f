using System.Collections.Generic;
using UnityEngine;

public enum TypeLock { Video, Price, Level }

/// <summary>
/// One entry of a category: its lock data, linked to the pool object that shows it.
/// </summary>
[System.Serializable]
public class ListItem
{
	public CustomVideoCountLI lockItem;
	public bool lockOnStart;
	public int price;
	public TypeLock typeLock;
	public bool useChoice;
	public int levelNumber;
	public int videosToUnlock;
	public bool categoryItem;
}

[System.Serializable]
public class ListOfList
{
	public List<ListItem> listItems = new List<ListItem>();
	public bool isBigPicture;
}

/// <summary>
/// Holds every category's lock entries and gives the linked lock items their lock state. Items
/// unlock only by their video or price, which the ad and billing services grant; nothing here
/// unlocks them.
/// </summary>
public class RewardedVideoController : MonoBehaviour
{
	public static RewardedVideoController Instance;

	public List<ListOfList> lockItems = new List<ListOfList>();

	void Awake()
	{
		Instance = this;
	}

	public void InitLockItems()
	{
		foreach (ListOfList list in lockItems) {
			foreach (ListItem item in list.listItems) {
				if (item.lockItem != null) {
					item.lockItem.SetLocked(item.lockOnStart);
				}
			}
		}
	}
}
