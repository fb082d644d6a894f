/*
 * Opens the picture named by the category and index in PlayerPrefs and passes it to GameManager.
 * If progress was saved for that picture, it restores that progress; otherwise it builds the
 * picture fresh with that index's PictureSettings. Handlers hooked up in OnEnable and removed in
 * OnDisable do four jobs: they store the painted percentage, toggle a loading panel, hide the
 * colour buttons on completion, and grant a one-time prize. A saved game autosaves from Start; a
 * fresh one autosaves from its first painted cell.
 */
using System.Collections.Generic;
using UnityEngine;
using CustomSequin;
using UnityEngine.UI;
using Pet;

using System.Threading;
using UnityEngine.Advertisements;

[System.Serializable]
public class PictureSettings {
	public float whiteRangeValue = 0.025f;
	public int blockCount = 1000;
}

public class BigPictureSettings : MonoBehaviour {
	public int debugPicIndex = 1;
	public bool debug;

	public Texture2D currentTexture;

	/// <summary>
	/// Indexed by picture index minus one and shared by all categories, so every used index needs
	/// an entry.
	/// </summary>
	public List<PictureSettings> pictureSettings = new List<PictureSettings> ();

	public float autosaveTime = 5;

	public GameObject loadingContainer;
	public GameObject colorButtonsContainer;

	string locationsPath = "ColorsByNumbers/Category";
	string itemPrefix = "_Item";
	string indexPrefKey = "BigPictureIndex";
	string categoryPrefKey = "BigPictureCategory";
	string saveItemPrefixPrefKey = "BigPictureSave";
	string percentPrefKey = "ColorsByNumbersProcent";

	int index;
	int category;
	string savePrefKey;
	bool haveSave;

	GameManager gm;

	string saveValue;
	bool _threadRunning;
	Thread _thread;

	public Dictionary<int, AchieveManager.TypeAchive> achievementsTypes = new Dictionary<int, AchieveManager.TypeAchive>();

	void OnEnable(){
		GameManager.OnDrawCell += UpdatePercent;
		GameManager.OnPaintComplete += GameWin;
		SpriteCell.OnWin += CompletePaint;
		GameManager.OnImageLoadStart += StartGeneration;
		PictureImporter.OnPaintingEnd += StopGeneration;
		SpriteCell.OnFirstPaint += FirstCellDraw;
	}
	void OnDisable(){
		GameManager.OnDrawCell -= UpdatePercent;
		SpriteCell.OnWin -= CompletePaint;
		GameManager.OnImageLoadStart -= StartGeneration;
		PictureImporter.OnPaintingEnd -= StopGeneration;
		SpriteCell.OnFirstPaint -= FirstCellDraw;
		GameManager.OnPaintComplete -= GameWin;

		// OnDisable waits for any running save thread to finish before the component is disabled.
		if (_threadRunning)
		{
			_threadRunning = false;
			_thread.Join();
		}
	}

	void Awake(){
		if (Segmenting.I) {
			Segmenting.I.SwitchOffPatterns ();
		}

		// With no stored choice it uses category 9, index 1, which loads
		// "ColorsByNumbers/Category9_Item1".
		index = PlayerPrefs.GetInt (indexPrefKey, 1);
		category = PlayerPrefs.GetInt (categoryPrefKey, 9);
		currentTexture = Resources.Load(locationsPath+category+itemPrefix+index) as Texture2D;

		// One save slot per picture, e.g. "BigPictureSave9_Item1".
		savePrefKey = saveItemPrefixPrefKey+category+itemPrefix+index;

	

	}

	void Start(){
		gm = GameManager.instance;
		gm.SourceImage = currentTexture;
		// An index larger than the list's count throws here.
		gm.Importer.whiteRange = pictureSettings[index - 1].whiteRangeValue;
		if (PlayerPrefs.HasKey (savePrefKey))
		{
			gm.LoadSave(PlayerPrefs.GetString(savePrefKey));
			haveSave = true;
			Debug.Log("LoadSave!");
		}
		else
		{
			gm.LoadImage(pictureSettings[index-1].blockCount);
			haveSave = false;
			Debug.Log("LoadImage!");
		}

		// A fresh picture starts autosaving only when FirstCellDraw runs.
		if (haveSave) {
			InvokeRepeating ("SaveGame", autosaveTime, autosaveTime);
		}
	}

	void FirstCellDraw(){
		Debug.Log("FirstCellDraw");
		if(AchieveManager.Instance != null)
		{
			AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.StartPaint, 1);
		}

		InvokeRepeating("SaveGame", autosaveTime, autosaveTime);
	}

	void StartGeneration()
	{
		loadingContainer.SetActive (true);
	}

	void StopGeneration()
	{
		loadingContainer.SetActive (false);
	}

	void UpdatePercent (int paintedCount, int totalCount) {
		
		// Truncates the result: 37 of 200 cells gives 18.5, stored as 18.
		PlayerPrefs.SetInt(percentPrefKey+category+index, (int)(paintedCount / (float)totalCount * 100));
	}

	private void CompletePaint() {

		achievementsTypes.Add (9, AchieveManager.TypeAchive.CategoryBig);
		achievementsTypes.Add (10, AchieveManager.TypeAchive.CategoryBigVIP);

		string prizeKey = "ColorsByNumbersPrize"+category+index;
		// Category 12, index 3 gives "ColorsByNumbersPrize_12_3"; category 9, index 3 gives
		// "ColorsByNumbersPrize93".
		if (category > 10) {
			prizeKey = "ColorsByNumbersPrize_" + category+ "_" + index;
		}

		// The stored prize key limits the achievement and the analytics event to once per picture
		// across sessions.
		if (!PlayerPrefs.HasKey (prizeKey))
		{

		
			PlayerPrefs.SetInt(prizeKey,1);

			// Only categories 9 and 10 have an achievement; another category is logged as a big one.
			if(AchieveManager.Instance != null && achievementsTypes.ContainsKey(category))
			{
			AchieveManager.Instance.AddLevel(achievementsTypes[category], 1);
			}

			if(Pet.Analytics.Instance)
			{
						// Logs an event such as "ColorsByNumbers_CategoryBig_CompleteLevel3".
						Pet.Analytics.Instance.AddLog(new AnalitycsEvent("ColorsByNumbers_" + (achievementsTypes.ContainsKey(category) ? achievementsTypes[category] : AchieveManager.TypeAchive.CategoryBig) + "_CompleteLevel" + index));
			} 
		}
	}

	void GameWin()
	{
		if(colorButtonsContainer != null)
		{
			colorButtonsContainer.SetActive(false);
		}
	}

	public void  ShowBanner(){
		if(AdMob.Instance)
		{
			AdMob.Instance.ShowInterstitialBanner();
		}
	}

	/// <summary>
	/// Called by name through InvokeRepeating, so renaming it stops autosave without a compile
	/// error.
	/// </summary>
	public void SaveGame()
	{

		PlayerPrefs.SetString (savePrefKey, gm.SaveProgress ());
	}

	void ThreadedWork()
	{
		// OnDisable joins the thread while this flag is set.
		_threadRunning = true;

		PlayerPrefs.SetString (savePrefKey, saveValue);
		_threadRunning = false;
		print ("Save Complete!");
	}

	
}
