/*
 * Records which picture was picked: OnClick writes its one-based index and category to the
 * PlayerPrefs keys that BigPictureSettings reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigPictureItem : MonoBehaviour {
	public int pictureIndex;
	public int category;

	string indexPrefKey = "BigPictureIndex";
	string categoryPrefKey = "BigPictureCategory";

	void OnClick(){
		PlayerPrefs.SetInt(indexPrefKey, pictureIndex);
		PlayerPrefs.SetInt(categoryPrefKey, category);
	}

	/// <summary>
	/// Shifts zero-based arguments to one-based stored values.
	/// </summary>
	public void SetIndex(int index, int category){
		pictureIndex = index + 1;
		this.category = category + 1;
	}
}
