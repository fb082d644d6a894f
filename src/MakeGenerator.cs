/*
 * Rebuilds the saved-preset buttons in the make grid, one every 0.2 real-time seconds, after
 * UpdateMakeItems starts the coroutine. Each existing slot gets a button that has its one-based
 * makedNum, draws its preview and loads the preset when clicked. Each button is then added to the
 * grid resizer, which resizes the grid.
 */
using UnityEngine;
using System.Collections;

public class MakeGenerator : MonoBehaviour 
{
	public static MakeGenerator Instance;

	[Header("Preset settings")]
	public string presetName;
	public int presetCounter;

	public GameObject presetUIPrefab;

	[Space(20)]
	[Header("Parent")]
	public GameObject makeGrid;
    public GridResizer makeGridResizer;

	GameObject makedPreset;

	public bool generated = false;
	WaitForEndOfFrame wfeof = new WaitForEndOfFrame();

	void Awake () {
		Instance = this;
	}

	void Start () {	
		// Without a saved counter the value is -1, so the loop, which runs presetCounter+1 times,
		// does nothing. A counter of 2 checks slots 0, 1 and 2.
		presetCounter = PlayerPrefs.HasKey("PresetCounter") ? PlayerPrefs.GetInt("PresetCounter") : -1;
	}

	IEnumerator SpawnMakeItems()
	{
		// Realtime waits keep spawning going even while Time.timeScale is zero.
		yield return new WaitForSecondsRealtime(0.2F);
		for (int i=0; i<presetCounter+1; i++) {
			if (PlayerPrefs.HasKey(Game.I.presetName + i)) {
				makedPreset = Instantiate(presetUIPrefab, makeGrid.transform);
				makedPreset.GetComponent<Item>().makedNum = i+1;
				makedPreset.GetComponent<Item>().SetMakedPreview();
				makedPreset.GetComponent<UIButton>().onClick.Add(new EventDelegate(makedPreset.GetComponent<Item>().SetMakedTextures));
				makeGrid.GetComponent<UIGrid>().Reposition();

                makeGridResizer.items.Add(makedPreset.GetComponent<UI2DSprite>());
				makeGridResizer.UpdateGrid();

				yield return new WaitForSecondsRealtime(0.2F);
	        }
		}
	}

	public void UpdateMakeItems() {
		StartCoroutine("SpawnMakeItems");
	}
}
