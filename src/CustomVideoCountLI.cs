using UnityEngine;

/// <summary>
/// The lock of one select item: while locked, its lock UI covers it and the item takes no clicks.
/// </summary>
public class CustomVideoCountLI : MonoBehaviour
{
	public bool available = true;
	public bool lockOnStart;
	public GameObject localLockUI;
	public int price;
	public TypeLock typeLock;
	public bool useChoice;
	public int levelNumber;
	public int videosToUnlock;

	public void SetLocked(bool locked)
	{
		available = !locked;
		localLockUI.SetActive(locked);
		Collider itemCollider = GetComponent<Collider>();
		if (itemCollider != null) {
			itemCollider.enabled = !locked;
		}
	}
}
