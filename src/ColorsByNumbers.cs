/*
 * Runs a paint-by-numbers picture. At start it samples a texture under each sequin, groups the
 * colours into a numbered palette with picker swatches and number labels, and restores saved
 * progress. Touches arrive through SequinsController events: OnDown starts a press, Update sorts a
 * held finger into panning or hold-to-paint, OnDrag pans and OnUp paints on a tap. Each correct
 * paint updates the success array, the per-colour counts, a binary save and a PlayerPrefs percent.
 * Check then greys out finished colours and calls Ready once every sequin is painted, which grants
 * the one-time prize and achievements.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using TalleTix;
using System.IO;

public class ColorsByNumbers : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the latest instance, so other code reaches it without a reference.
	/// </summary>
	public static ColorsByNumbers Instance;

	public GameObject pickerPrefab;

	public GameObject[] pickerGridObjs;
	/// <summary>
	/// A painted sequin gets its target colour times this; the code compares against that product
	/// to tell whether a sequin is already painted.
	/// </summary>
	public Color multiplier;
	/// <summary>
	/// Tints a sequin after a wrong tap, and also greys out a palette swatch whose colour is fully
	/// painted.
	/// </summary>
	public Color wrong;

	/// <summary>
	/// SetBgColor treats entries 0 and 1 as one side and 2 and 3 as the other, so at least four are
	/// needed.
	/// </summary>
	public Material[] materials;

	/// <summary>
	/// Only non-background sequins, in the order AddColor saw them; each sequin's index is its
	/// position here.
	/// </summary>
	public List<Sequin> currentSequins;
	/// <summary>
	/// One flag per entry of currentSequins, by the same index; this array is what the binary save
	/// file holds.
	/// </summary>
	public bool[] successSequins;
	string locationsPath = "ColorsByNumbers/Category";
	string itemPrefix = "_Item";

	public GameObject number;
	Vector3 pos = new Vector3();

	public float offset;

	public Camera mainCam;
    public Camera secCam;
	public Camera UICam;
	public GameObject playBtn;
	public GameObject selectBtn;
	public GameObject currency;
	public Color defaultColor;
	public Color hintColor;

	public Color[] bgColors;

	[HideInInspector]
	public List<Color> colors;
	[HideInInspector]
	public List<GameObject> pickers;

	public GameObject[] selectObjs;

	int index;
	int category;
	public Texture2D currentTexture;

    bool checkMode = true;

    /// <summary>
    /// Filled in Ready by GenerateAchievementsTypesList.
    /// </summary>
    public Dictionary<int, AchieveManager.TypeAchive> achievementsTypes = new Dictionary<int, AchieveManager.TypeAchive>();

	[HideInInspector]
	public Color currentColor;
	[HideInInspector]
	public int currentNumber;

	/// <summary>
	/// Parent whose children are the sequins; taken from Segmenting.I.def in Initialized.
	/// </summary>
	GameObject pattern;
    int counter = 0;
    /// <summary>
    /// Sequins painted so far, restored ones included; reaching currentSequins.Count means the
    /// picture is done.
    /// </summary>
    int counterSuccess = 0;

	/// <summary>
	/// Set by Ready; once true, taps, holds and drags no longer paint or pan.
	/// </summary>
	bool isPlaying;

	public GameObject RM;
	public GameObject TM;

	/// <summary>
	/// Unpainted sequins left per palette entry; entry i belongs to the label number i + 1.
	/// </summary>
	public List<int> countNumbers;
	/// <summary>
	/// One flag per palette entry, set by Check when that entry's count reaches zero.
	/// </summary>
	bool[] successColors;


	string saveFilePath;
	string saveFilePrefix;
	/// <summary>
	/// Set by Ready; Update then zooms both cameras out step by step.
	/// </summary>
	bool unzoomCam;

	/// <summary>
	/// Sequins sampled as near-white background; Ready hides them.
	/// </summary>
	List<GameObject> bgSequins = new List<GameObject>();

	/// <summary>
	/// Frames the finger has stayed unclassified since OnDown; Update uses it to tell a hold from a
	/// drag.
	/// </summary>
	public int frameCount = 0;

	public Side currentSide;

	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// World points of the screen edges at start; LateUpdate keeps the camera view inside them.
	/// </summary>
	private Vector3 startCamPos;
	private Vector3 startRM;
	private Vector3 startMT;
	private Vector3 startLM;
	private Vector3 startMB;

	void Start ()
	{
		if (Segmenting.I != null) {
			Segmenting.I.ChangePattern ();
		}
		saveFilePath = Application.persistentDataPath + "/Saves/ColorsByNumbers";
		saveFilePrefix = "/Picture_";
		Initialized ();
		startCamPos = mainCam.transform.position;
		// Measured after Initialized, at the start position and zoom, so these stay the fixed pan
		// limits.
		startRM = mainCam.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height / 2, mainCam.nearClipPlane));
		startLM = mainCam.ScreenToWorldPoint (new Vector3 (0, Screen.height / 2, mainCam.nearClipPlane));
		startMT = mainCam.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height, mainCam.nearClipPlane));
		startMB = mainCam.ScreenToWorldPoint (new Vector3 (Screen.width / 2, 0, mainCam.nearClipPlane));
    }

	bool paint;

	bool isUI;
	bool cancel;
	bool drag;
	bool show;

	void Update ()
	{
		// Moves both orthographic sizes 0.1 per frame toward 4.5, e.g. from 3.0 it takes 15
		// frames; MoveTowards never overshoots, so the zoom ends exactly at 4.5.
		if (unzoomCam) {
			float ortScr = Mathf.MoveTowards (mainCam.orthographicSize, 4.5f, 0.1f);
			mainCam.orthographicSize = ortScr;
			secCam.orthographicSize = ortScr;
			if (ortScr >= 4.5f) {
				unzoomCam = false;
			}
		}

		// Classifies the gesture once per press: after more than 5 unclassified frames or more
		// than 5 pixels of movement, a finger still within 5 pixels of its start becomes
		// hold-to-paint (dragMode 2) and one that moved becomes a pan (dragMode 1). Example: a
		// finger held still for 6 frames gets dragMode 2. checkMode then stays false until the
		// next OnDown.
		if (SequinsController.I.fingers.Count > 0 && checkMode)
        {
			if (dragMode == 0)
            {
				frameCount++;
			}
			if (frameCount > 5 || Vector2.Distance(fingerPosForDrag, SequinsController.I.fingers[0].data.position) > 5f)
            {
				if (Vector2.Distance(fingerPosForDrag, SequinsController.I.fingers[0].data.position) < 5f)
                {
					dragMode = 2;
					frameCount = 0;
				}
				else
                {
					dragMode = 1;
				}
				checkMode = false;
			}
        }

		// In hold-to-paint mode the sequin under the finger is tested every frame, so sliding a
		// held finger paints each matching sequin it passes; unlike a tap, wrong colours are left
		// alone.
		if (dragMode == 2) {

			if (!isPlaying) {
				if (mode == 1 || mode == 3) {

					RaycastHit hit;
					if (!isUI && RayFromScreen (mainCam, SequinsController.I.fingers [0].data.position, out hit)
						&& hit.transform.tag == "Sequin" 
						&& !hit.transform.GetComponent<Sequin>().isBackground) 
                    {
                        Sequin sequin = hit.transform.GetComponent<Sequin>();
						Color clr = hit.transform.GetChild (1).GetComponent<MeshRenderer> ().material.color;
						// Paints only when the colour matches and the sequin isn't already at the
						// painted colour, so a sequin under a resting finger is counted once.
						if (currentColor == sequin.color && clr != currentColor * multiplier) {

                            if(counterSuccess == 0 && AchieveManager.Instance != null)
                            {
                                AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.StartPaint, 1);
							}
							
                            hit.transform.GetChild (1).GetComponent<MeshRenderer> ().material.color = currentColor * multiplier;
                            sequin.currentColor = currentColor * multiplier;
                            sequin.number.SetActive(false);
							sequin.success = true;
							counterSuccess++;
                            successSequins[sequin.index] = true;
							// The label text is the palette number, so minus 1 gives the
							// countNumbers entry.
							countNumbers[Convert.ToInt32 (sequin.number.GetComponent<TextMesh>().text) - 1]--;
							// Progress is saved after every painted sequin, to a file named by
							// category and index.
							Serialization.SaveToBinary (saveFilePath + saveFilePrefix + category + "_" + index, successSequins);

							// Categories above 10 use underscores so that, for example, category
							// 11 index 2 does not give the same key as category 1 index 12.
							percentPrefKey = "ColorsByNumbersProcent" + category + index;
							if (category > 10) {
								percentPrefKey = "ColorsByNumbersProcent_" + category + "_" + index;
							}
							// Percent painted, truncated: 60 of 200 sequins gives 60 / 2 = 30.
							PlayerPrefs.SetInt (percentPrefKey, (int)(counterSuccess / (successSequins.Length * 0.01f)));
						}
					}
				}
				// Runs every frame while holding, so finished colours and the whole picture are
				// caught right away.
				Check ();
			}
		}
	}

	void LateUpdate ()
	{
		// Roughly half the view's width and height at the current zoom, measured from the camera
		// to the screen-edge midpoints.
		rtcamOffsetX = Vector3.Distance (mainCam.transform.position, mainCam.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height / 2, mainCam.nearClipPlane)));
		rtcamOffsetY = Vector3.Distance (mainCam.transform.position, mainCam.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height, mainCam.nearClipPlane)));
		Vector3 pos = mainCam.transform.position;
		// Clamps the camera so its current view stays inside the rectangle seen at start; zooming
		// in leaves room to pan, while at the start zoom the camera is pinned.
		pos = new Vector3(Mathf.Clamp(pos.x, startLM.x + rtcamOffsetX, startRM.x - rtcamOffsetX), Mathf.Clamp(pos.y, startMB.y + rtcamOffsetY, startMT.y - rtcamOffsetY), pos.z);
		mainCam.transform.position = pos;
	}

	int dragMode;
	public string percentPrefKey;

	bool canSave = true;
	 public float autoSaveTime = 5f;

	void OnDrag ()
	{
		if (!isPlaying) {
			if (dragMode == 1) {
				if (mode == 1 || mode == 3) {
					if (!isUI) {
						// mode 3 marks an active pan; the paint paths accept it like mode 1.
						mode = 3;
						firstFinger = SequinsController.I.fingers [0].data.position;

                        float xMover = firstFinger.x - firstFingerLast.x;
                        float yMover = firstFinger.y - firstFingerLast.y;
                        Vector3 pos2 = mainCam.transform.position;
                        // Moving the camera against the finger makes the picture follow it; the
                        // step grows with rtcamOffsetX, so at a wider zoom the same finger motion
                        // pans further. The vertical step uses the horizontal scale too.
                        pos2.x -= xMover * rtcamOffsetX * 0.0025f;
                        pos2.y -= yMover * rtcamOffsetX * 0.0025f;

                        mainCam.transform.position = pos2;

						firstFingerLast = firstFinger;

					}
				}
			}
		}
	}

	void UpdateFingers ()
	{
		firstFinger = SequinsController.I.fingers [0].data.position;
		secondFinger = SequinsController.I.fingers [1].data.position;
	}

	void OnUp ()
	{
		drag = false;

		// dragMode still 0 means the finger rose before Update classified it, which counts as a
		// tap; after a hold or pan the release only resets dragMode.
		if (dragMode == 0) {
			if (!isPlaying) {
				if (mode == 1 || mode == 3) {

					RaycastHit hit;
					if (!isUI && RayFromScreen (mainCam, SequinsController.I.fingers [0].data.position, out hit)
						&& hit.transform.tag == "Sequin" 
						&& !hit.transform.GetComponent<Sequin>().isBackground) {
						Sequin sequin = hit.transform.GetComponent<Sequin>();
						Color clr = hit.transform.GetChild (1).GetComponent<MeshRenderer> ().material.color;
						if (currentColor == sequin.color && clr != currentColor * multiplier) {
							if (counterSuccess == 0 && AchieveManager.Instance != null) {
								AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.StartPaint, 1);
							}
							hit.transform.GetChild (1).GetComponent<MeshRenderer> ().material.color = currentColor * multiplier;
							sequin.currentColor = currentColor * multiplier;
							sequin.number.SetActive(false);
							sequin.success = true;
							counterSuccess++;
                            successSequins[sequin.index] = true;
							countNumbers[Convert.ToInt32 (sequin.number.GetComponent<TextMesh>().text) - 1]--;
							Serialization.SaveToBinary (saveFilePath + saveFilePrefix + category + "_" + index, successSequins);

							percentPrefKey = "ColorsByNumbersProcent" + category + index;
							if (category > 10) {
								percentPrefKey = "ColorsByNumbersProcent_" + category + "_" + index;
							}
							PlayerPrefs.SetInt (percentPrefKey, (int)(counterSuccess / (successSequins.Length * 0.01f)));
						} else {
							// A wrong tap marks an unpainted sequin and shows its number; painted
							// sequins keep their colour.
							if (clr != currentColor * multiplier && !sequin.success) {
								hit.transform.GetChild (1).GetComponent<MeshRenderer> ().material.color = wrong;
								sequin.currentColor = wrong;
								sequin.number.SetActive (true);
							}
						}
					}
				}
				Check ();
			}
		}
		// Reset here so the next press starts unclassified.
		dragMode = 0;
	}

	/// <summary>
	/// 1 for one finger, 2 for two fingers, 3 while panning; painting needs 1 or 3.
	/// </summary>
	private int mode;

	private Vector2 fingerPos;
	private Vector2 fingerPosUI;

	float distance;
	float delta;
	float rtcamOffsetX;
	float rtcamOffsetY;
    private Vector2 firstFinger;
    private Vector2 firstFingerLast;
    private Vector2 secondFinger;
    private Vector2 secondFingerLast;

	/// <summary>
	/// Where the current press started; Update measures movement from here.
	/// </summary>
	Vector2 fingerPosForDrag;

	/// <summary>
	/// Starts a new press by clearing the classification. Unless a collider under UICam is hit, it
	/// records the finger positions for one or two fingers. A UI hit sets isUI, which blocks
	/// painting and panning for this press.
	/// </summary>
	void OnDown ()
	{
		checkMode = true;
		frameCount = 0;
		cancel = true;
		drag = true;
		if (!isPlaying) {
			fingerPosForDrag = SequinsController.I.fingers[0].data.position;
			RaycastHit hit;
			if (!RayFromScreen (UICam, SequinsController.I.fingers [0].data.position, out hit)) 
			{
				if (SequinsController.I.fingers.Count == 1) 
				{
					mode = 1;
					fingerPos = SequinsController.I.fingers [0].data.position;
					firstFingerLast = fingerPos;
				}
				else if (SequinsController.I.fingers.Count == 2) 
				{
					mode = 2;
					UpdateFingers ();
					distance = Vector2.Distance (firstFinger, secondFinger);
					firstFingerLast = firstFinger;
					secondFingerLast = secondFinger;
				}

				isUI = false;
			}
			else
            {
				isUI = true;
            }
		}
	}

	/// <summary>
	/// Casts from the screen point through the given camera against physics colliders; returns true
	/// with the hit when anything is struck.
	/// </summary>
	bool RayFromScreen (Camera cam, Vector3 screenPosition, out RaycastHit hit)
	{
		Ray cameraRay = cam.ScreenPointToRay (screenPosition);
		if (Physics.Raycast (cameraRay, out hit)) {
			return true;
		}
		return false;
	}

	bool RayFromScreen (Camera cam, Vector3 screenPosition)
	{
		Ray cameraRay = cam.ScreenPointToRay (screenPosition);
		if (Physics.Raycast (cameraRay)) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// Greys out, disables and swaps the icon of each palette swatch whose count reached zero; this
    /// repeats for already finished swatches on every call. When the painted total equals the
    /// sequin count, Ready runs; background sequins are not in that count.
    /// </summary>
    void Check ()
	{
		for (int i = 0; i < countNumbers.Count; i++) {
			if (countNumbers [i] == 0) {
				successColors [i] = true;

				// Swatch i is the i-th child of the first picker grid, the order in which AddColor
				// created them.
				Transform child = pickerGridObjs [0].transform.GetChild (i);
				child.GetComponent<UI2DSprite> ().color = wrong;
				child.GetComponent<BoxCollider> ().enabled = false;
				child.GetChild (0).gameObject.SetActive (false);
				child.GetChild (2).gameObject.SetActive (true);
			}
		}

		if (counterSuccess == currentSequins.Count) {
			Ready ();
		}
	}

	/// <summary>
	/// Maps category numbers to their achievement; Ready grants none and logs nothing for a category
	/// missing here. Add throws if called twice on the same instance.
	/// </summary>
	private void GenerateAchievementsTypesList() {
		achievementsTypes.Add(1, AchieveManager.TypeAchive.CategoryAnimals);
		achievementsTypes.Add(2, AchieveManager.TypeAchive.CategoryFruits);
		achievementsTypes.Add(3, AchieveManager.TypeAchive.CategoryPeople);
		achievementsTypes.Add(4, AchieveManager.TypeAchive.CategoryForms);
		achievementsTypes.Add(5, AchieveManager.TypeAchive.CategoryTransport);
        achievementsTypes.Add(6, AchieveManager.TypeAchive.CategoryPremium);
        achievementsTypes.Add(7, AchieveManager.TypeAchive.CategoryPopArt);
        achievementsTypes.Add(8, AchieveManager.TypeAchive.CategoryGOT);
        achievementsTypes.Add(11, AchieveManager.TypeAchive.CategoryWeapons);
    }

	public void ReadyCheat()
    {
		Ready();
    }

	void Ready ()
	{
        GenerateAchievementsTypesList();
		// Blocks further input handling before the rewards and UI changes below.
		isPlaying = true;

        unzoomCam = true;
		foreach (GameObject pickerGrid in pickerGridObjs) {
			pickerGrid.SetActive (false);
		}
		playBtn.SetActive (true);
		selectBtn.SetActive (true);
		ColorsByNumbersHints.Instance.button.gameObject.SetActive (false);
		ColorsByNumbersHints.Instance.HintForAd.gameObject.SetActive (false);

		ColorsByNumbersHints.Instance.stopTimer = true;
		// Same key scheme as the percent key; its absence means this picture has not been rewarded
		// yet, so achievements and the analytics log fire only once per picture.
		string prizeKey = "ColorsByNumbersPrize" + category + index;
		if (category > 10) {
			prizeKey = "ColorsByNumbersPrize_" + category + "_" + index;
		}
		if (!PlayerPrefs.HasKey (prizeKey)) {
			PlayerPrefs.SetInt (prizeKey, 1);
            if (AchieveManager.Instance != null)
            {
                // This runs after the prize key is set, and the helper counts the prize keys now,
                // so the picture just finished is in them.
                if (ColorsByNumbersHelper.Instance != null && ColorsByNumbersHelper.Instance.CheckPaintedLevelByIndex())
                {
                    AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.PaintInAllCategories, 1);
                }
                if (achievementsTypes.ContainsKey(category))
                {
                    AchieveManager.Instance.AddLevel(achievementsTypes[category], 1);
                }
			}
			if (Pet.Analytics.Instance && achievementsTypes.ContainsKey(category))
			{
				Pet.Analytics.Instance.AddLog(new Pet.AnalitycsEvent("ColorsByNumbers_" + achievementsTypes[category] + "_CompleteLevel" + index));
			}
		}
		// Hides the near-white background sequins and shows a plain white backdrop behind the
		// finished picture.
		foreach (GameObject sequin in bgSequins) {
			sequin.SetActive(false);
		}
		Camera.main.backgroundColor = Color.white;
	}

	public void Play ()
	{
		// Lets the controller rotate and hides the play button; an open selection panel is toggled
		// closed.
		SequinsController.I.canRotate = true;
		playBtn.SetActive (false);
		if (show) {
			ShowSelect ();
		}
	}

	public void ShowSelect ()
	{
		// Each call flips the panel, and the two Game rotation flags are set opposite to each
		// other to match.
		show = !show;

		foreach (GameObject obj in selectObjs) {
			obj.SetActive (show);
		}

		if (show) {
			Game.I.rotateUp = true;
			Game.I.rotateDown = false;
		} else{
			Game.I.rotateUp = false;
			Game.I.rotateDown = true;
		}
	}

	void Initialized ()
	{
		// These handlers stay subscribed until ResetSequins removes them.
		SequinsController.I.onFingerDrag += OnDrag;
		SequinsController.I.onFingerDown += OnDown;
		SequinsController.I.onFingerUp += OnUp;
		SequinsController.I.canRotate = false;

		// A missing key reads as 0. Path example: category 2, index 5 loads
		// ColorsByNumbers/Category2_Item5.
		index = PlayerPrefs.GetInt ("ColorsByNumbersIndex");
		category = PlayerPrefs.GetInt ("ColorsByNumbersCategory");
		currentTexture = Resources.Load (locationsPath + category + itemPrefix + index)as Texture2D;

		pattern = Segmenting.I.def;

		// Empties the pickers and sequin list so the loop below rebuilds them from this picture.
		Clear ();

		for (int i = 0; i < pattern.transform.childCount; i++) {
			GameObject child = pattern.transform.GetChild (i).gameObject;
			child.SetActive (true);
			// The sample point comes from the sequin's uv[3], scaled and shifted by one of two
			// constant sets picked by the material name; sequins with any other material name are
			// neither painted nor background.
			if (child.GetComponent<Sequin>().materials[1].name == "Sequin") {
				Color pixel = currentTexture.GetPixel ((int)((child.GetComponent<Sequin> ().uv [3].x * 1.62f - 0.363f) * currentTexture.width), (int)((child.GetComponent<Sequin> ().uv [3].y * 1.131f - 0.181f) * currentTexture.height));
				CheckColor (pixel, child);
			}
			if (child.GetComponent<Sequin>().materials[1].name == "Sequin 1") {
				Color pixel = currentTexture.GetPixel ((int)((child.GetComponent<Sequin> ().uv [3].x * 1.62f - 0.325f) * currentTexture.width), (int)((child.GetComponent<Sequin> ().uv [3].y * 1.131f - 0.16f) * currentTexture.height));
				CheckColor (pixel, child);
			}
		}

		bool isLoad = Serialization.LoadFromBinary (saveFilePath + saveFilePrefix + category + "_" + index, out successSequins);
		if (isLoad)
        {
			string prizeKey = "ColorsByNumbersPrize" + category + index;
			if (category > 10) {
				prizeKey = "ColorsByNumbersPrize_" + category + "_" + index;
			}
			// A save shorter than the current sequin list, for a picture already rewarded, is
			// treated as fully painted.
			if (successSequins.Length < currentSequins.Count && PlayerPrefs.HasKey(prizeKey))
            {
				Debug.Log("ERROR!");
				successSequins = new bool[currentSequins.Count];
				for (int i = 0; i < successSequins.Length; i++) {
					successSequins [i] = true;
				}
            }
			// Restoring a saved sequin repeats what a paint does, without saving or achievements,
			// so the counters and countNumbers match the file.
			for (int i = 0; i < currentSequins.Count; i++) {
                
                if(successSequins[i])
                {
					currentSequins[i].transform.GetChild(1).GetComponent<MeshRenderer>().material.color = currentSequins[i].color * multiplier;
                    currentSequins[i].currentColor = currentSequins[i].color * multiplier;
                    currentSequins[i].number.SetActive(false);
					currentSequins[i].success = true;
					counterSuccess++;
					countNumbers[Convert.ToInt32(currentSequins[i].number.GetComponent<TextMesh>().text) - 1]--;
                }
            }
        }
        else
        {
			// A new picture starts with nothing painted; the directory must exist before the first
			// SaveToBinary.
			successSequins = new bool[currentSequins.Count];

			Directory.CreateDirectory (saveFilePath);
        }

		successColors = new bool[countNumbers.Count];
		for (int i = 0; i < successColors.Length; i++) {
			successColors [i] = false;
		}

		// Resets side one to white and side two to black.
		SetBgColor (Color.white, Side.first, false);
		SetBgColor (Color.black, Side.second, false);

		// Palette entry 0 is the colour labelled 1.
		currentColor = colors[0];
		// Runs once after loading so finished colours are greyed and a fully restored picture goes
		// straight to Ready.
		Check ();
	}

    /// <summary>
    /// Rounds each channel to one decimal before comparing, so nearly equal pixels share one
    /// palette entry. A pixel with all channels above 0.9 after rounding is background: 0.97 rounds
    /// to 1.0 and counts, while 0.93 rounds to 0.9 and does not.
    /// </summary>
    void CheckColor (Color clr, GameObject child)
	{
		bool background = false;
		clr.r = (float)Math.Round (clr.r, 1);
		clr.g = (float)Math.Round (clr.g, 1);
		clr.b = (float)Math.Round (clr.b, 1);
		if (clr.r > 0.9f && clr.g > 0.9f && clr.b > 0.9f) {
			background = true;
		}
		child.GetComponent<Sequin>().isBackground = background;
		if (!background) {
			AddColor (clr, child.GetComponent<Sequin> ());
			// Paintable sequins lose the extra textures and multiplier, switch from box to sphere
			// collider and start at defaultColor; ResetSequins swaps the colliders back.
			child.transform.GetChild(1).GetComponent<MeshRenderer>().material.SetTexture("_SecondTex", null);
			child.transform.GetChild(1).GetComponent<MeshRenderer>().material.SetTexture("_Cube", null);
			child.transform.GetChild(1).GetComponent<MeshRenderer>().material.SetFloat("_Multiplier", 1);
			child.GetComponent<BoxCollider>().enabled = false;
			child.GetComponent<SphereCollider>().enabled = true;
			child.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = defaultColor;
		} else {
			bgSequins.Add (child);
		}
	}

	/// <summary>
	/// Linear search by exact colour equality; returns -1 when absent.
	/// </summary>
	private int FindIndexColor(List<Color> colorList, Color dest)
    {
        for (int i = 0; i < colorList.Count; i++)
        {
			if (colorList[i] == dest)
            {
				return i;
            }
        }
		return -1;
    }

	/// <summary>
	/// Sets the colour and clears _SecondTex on one side's materials: first means entries 0 and 1,
	/// second means 2 and 3, and both means every entry.
	/// </summary>
	public void SetBgColor (Color color, Side side, bool nextStep = true) {
		switch (side)
		{
			case Side.first:
				materials[0].color = color;
				materials[0].SetTexture("_SecondTex", null);
				materials[1].color = color;
				materials[1].SetTexture("_SecondTex", null);
				break;
			case Side.second:
				materials[2].color = color;
				materials[2].SetTexture("_SecondTex", null);
				materials[3].color = color;
				materials[3].SetTexture("_SecondTex", null);
				break;
			case Side.both:
				for (int i = 0; i < materials.Length; i++) {
					materials[i].color = color;
					materials[i].SetTexture("_SecondTex", null);
				}
				break;
		}
	}

	/// <summary>
	/// Restores each pattern child's renderers to its Sequin's own materials, re-enables the box
	/// collider and clears the flags, each part chosen by its flag. The bool parameter named
	/// materials hides the field inside this method. It also unsubscribes the touch handlers, so no
	/// input reaches this component until Initialized runs again.
	/// </summary>
	public void ResetSequins(bool materials = true, bool colliders = true, bool script = true)
    {
		for (int i = 0; i < pattern.transform.childCount; i++) {
			Transform child = pattern.transform.GetChild(i);
			if (materials)
			{
				child.GetChild(0).GetComponent<MeshRenderer>().material = pattern.transform.GetChild(i).GetComponent<Sequin>().materials[0];
				child.GetChild(1).GetComponent<MeshRenderer>().material = pattern.transform.GetChild(i).GetComponent<Sequin>().materials[1];
			}
			if (colliders)
			{
				child.GetComponent<BoxCollider>().enabled = true;
				child.GetComponent<SphereCollider>().enabled = false;
			}
			if (script)
			{
				child.GetComponent<Sequin>().success = false;
				child.GetComponent<Sequin>().isBackground = false;
			}
		}
		SequinsController.I.onFingerDrag -= OnDrag;
			SequinsController.I.onFingerDown -= OnDown;
			SequinsController.I.onFingerUp -= OnUp;
	}

	/// <summary>
	/// Registers a non-background sequin; its index is the list count before adding, so it equals
	/// its position in currentSequins. A new colour gets the next palette number, a picker swatch
	/// and a count of 1, while a known colour reuses its number and raises that count. Example:
	/// red, blue, red gives labels 1, 2, 1 and countNumbers [2, 1].
	/// </summary>
	public void AddColor (Color color, Sequin sequin)
	{
		sequin.index = currentSequins.Count;
		currentSequins.Add(sequin);
		sequin.color = color;
		sequin.currentColor = defaultColor;

		bool isColor = false;
		int indexCol = -999;
		for (int i = 0; i < colors.Count; i++) {
			if (colors [i] == color) {
				indexCol = i;
				isColor = true;
				break;
			}
		}

		if (!isColor) {
			counter++;
			colors.Add (color);
			GameObject prefab = NGUITools.AddChild(pickerGridObjs[0], pickerPrefab);
			Game.I.pickers.Add(prefab);
			// Only the first swatch starts with its selection child shown, matching currentNumber
			// 1.
			if (counter == 1) {
				prefab.transform.GetChild (1).gameObject.SetActive (true);
				currentNumber = 1;
			}
			prefab.GetComponentInChildren<UILabel> ().text = counter.ToString ();
			prefab.GetComponent<UI2DSprite> ().color = color;
			prefab.GetComponent<Item> ().color = color;
			prefab.GetComponent<Item> ().indexColor = counter;
			CreateNumber (sequin.gameObject, counter);
			pickers.Add(prefab);
			pickerGridObjs[0].GetComponent<GridResizer>().itemsWidgets.Add(prefab.GetComponent<UI2DSprite>());
			pickerGridObjs[0].GetComponent<GridResizer>().UpdateGrid ();
			pickerGridObjs [0].GetComponent<UIGrid> ().enabled = true;
			countNumbers.Add (1);

		} else {
			CreateNumber (sequin.gameObject, indexCol + 1);

			countNumbers [indexCol]++;
		}
	}

	void CreateNumber (GameObject parent, int value)
	{
		// Placed offset below the sequin, keeping the prefab's own z; the Sequin keeps this label,
		// whose text later gives the palette number.
		GameObject number = Instantiate (this.number);
		number.GetComponent<TextMesh>().text = value.ToString();
		number.transform.position = new Vector3 (parent.transform.position.x, parent.transform.position.y - offset, number.transform.position.z);
		parent.GetComponent<Sequin>().number = number;
	}

	public void Clear ()
	{
		ListOperations.DestroyListObjects (pickers);
		pickerGridObjs [0].GetComponent<GridResizer> ().itemsWidgets.Clear ();
		currentSequins.Clear ();
	}

	public void StopSave ()
	{
		canSave = false;
	}

    /// <summary>
    /// Selects which material pair SetBgColor changes.
    /// </summary>
    public enum Side {
		first,
		second,
		both
	}
}
