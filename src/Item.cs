/*
 * Handles one item button across the game's modes. It loads textures from Resources and passes
 * them to the shared Segmenting and Game singletons. It also shows saved presets as previews,
 * removes a saved preset, and stores the colors-by-numbers choice before loading that scene.
 * Presets are PlayerPrefs strings keyed by Game.I.presetName plus a zero-based slot, while
 * makedNum is one-based, which is why lookups use makedNum-1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Item : MonoBehaviour
{
	public Game.Mode itemCategory;

	public Color color;
	public int indexColor; 
	public int category;
	public int side;
	public int makedNum;

	public GameObject[] lght;

	[Space(20)]
	[Header("Resources settings")]

	public string folder;

    public string firstSide;
    public string secondSide;

    [Space(20)]
	[Header("For make item")]

	public UITexture side1;
    public UITexture side2;

	[Space(20)]
	[Header("For mask item")]

	public Texture2D mask;
    public Texture2D mask2;
	public Texture2D shadow;

	//for color By Number
	public bool colorsByNumbersItem;
	public Sprite activeSprite;
	public Sprite inactiveSprite;
	public int procent;
	public GameObject procentObj;
	public UILabel procentLable;
	public string percentIndexSeparator = "_";
	public string percentPrefKey;
	public string activePrefKey;

	public int flag;

	public void UpdateSprites()
	{
		if (colorsByNumbersItem) {
			// For categories up to 10 the parts are concatenated directly, so category 3 with
			// colour 5 gives "ColorsByNumbersProcent35". Above 10 they are joined with
			// percentIndexSeparator, as in "ColorsByNumbersProcent_11_2".
			percentPrefKey = "ColorsByNumbersProcent" + category + indexColor;
			activePrefKey = "ColorsByNumbersPrize" + category + indexColor;
			if (category > 10) {
				percentPrefKey = "ColorsByNumbersProcent" + percentIndexSeparator + category + percentIndexSeparator +indexColor;
				activePrefKey = "ColorsByNumbersPrize" + percentIndexSeparator + category + percentIndexSeparator +indexColor;
			}

			// With a prize key the second child shows the active sprite and the percentage badge
			// is left untouched. Otherwise it shows the inactive sprite, and the badge shows the
			// saved value (for example "45%") or is hidden when none was saved.
			if (PlayerPrefs.HasKey(activePrefKey)) {
				gameObject.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D=activeSprite;
			} else {
				gameObject.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D=inactiveSprite;
				if (PlayerPrefs.HasKey(percentPrefKey)) {
					procent = PlayerPrefs.GetInt(percentPrefKey);
					procentLable.text = procent.ToString() + "%";
					procentObj.SetActive(true);
				} else {
					procentObj.SetActive(false);
				}
			}
		}
	}
	
	public void setTexturesFromResources(string firstSide, string secondSide)
	{
		if (Pet.Analytics.Instance) {
			Pet.Analytics.Instance.AddLog(new Pet.AnalitycsEvent("MainPlay_" + itemCategory + "_SequinName_" + firstSide));
		}

		Texture2D Tex = Resources.Load(folder + "/" + firstSide)as Texture2D;
		Texture2D Tex2 = Resources.Load(folder + "/" + secondSide)as Texture2D;
		// Side 1 receives the first texture and side 0 the second, and both are tinted grey.
		Segmenting.I.SetTexture(Tex, 1, Game.I.grey);
		Segmenting.I.SetTexture(Tex2, 0, Game.I.grey);

		Game.I.ShowGame(true);

		if (TimeCounter.Instance) {
			TimeCounter.Instance.ChangeType(TimeCounterType.AllModes);
		}
	}
	
	public void SetTextureFromResources(string texName)
	{
		Texture2D Tex = null;
		if (texName != null){
			Tex = Resources.Load (folder + "/" + texName) as Texture2D;
		}
		// A null texName passes a null texture. The tint multiplies the palette colour by grey,
		// component by component.
		Segmenting.I.SetTexture(Tex, side, Game.I.colors[indexColor] * Game.I.grey);
		UpdateLight();
	}
	
	public void SetTextures()
	{
		setTexturesFromResources(firstSide, secondSide);
	}
	
	public void OpenMakeMenu()
	{
        for (int i = 0; i < 2; i++)
		{
			Segmenting.I.SetTexture(null, i, Game.I.colors[0]);
			Game.I.currentTextures [i] = null;
			Game.I.currentColors[i] = 0;
		}
	}

	public void SetTexture ()
	{
		SetTextureFromResources(firstSide);
	}

	public void SetMakedTextures()
	{
		// The preset string holds texture names for sides 0 and 1, then their colour indices,
		// where -1 means grey. For example, "4,9,2,-1" loads Color/4 tinted colors[2] on side 0
		// and Color/9 tinted grey on side 1.
		string savedPreset = PlayerPrefs.GetString(Game.I.presetName + (makedNum-1));
		string[] separatedPreset = savedPreset.Split(',');

        for (int i = 0; i < 2; i++)
        {
            Texture2D Tex = Resources.Load("Color/" + separatedPreset[i])as Texture2D;
            Color sideColor = Convert.ToInt32(separatedPreset[i + 2]) == -1 ? Game.I.grey : Game.I.colors[Convert.ToInt32(separatedPreset[i + 2])];
            Segmenting.I.SetTexture(Tex, i, sideColor);
        }
 
		Game.I.ShowGame(true);
	}

	public void SetMakedPreview()
	{
		string savedPreset = PlayerPrefs.GetString(Game.I.presetName + (makedNum-1));
		string[] separatedPreset = savedPreset.Split(',');
        
        Texture2D texture;
		int textureIndex;
		int colorIndex;
        for (int i = 0; i < 2; i++)
        {
			textureIndex = Convert.ToInt32(separatedPreset[i]);
			colorIndex = Convert.ToInt32(separatedPreset[i + 2]);
			// A texture field below zero falls back to the "default" resource.
			if (textureIndex > -1) {
				texture = Resources.Load("Color/" + separatedPreset[i])as Texture2D;
				} else {
					texture = Resources.Load("default")as Texture2D;
				}
            // Colour index 7 means plain white in the preview and -1 grey; any other index reads from
            // colors2, not from colors.
            Color sideColor = colorIndex == 7 ? Color.white : colorIndex == -1 ? Game.I.grey : Game.I.colors2[colorIndex];
            if (i == 0) {
				side1.mainTexture = texture;
				side1.color = sideColor;
			} else {
				side2.mainTexture = texture;
				side2.color = sideColor;
			}
        }


    }

	public void SetBrushColor()
	{
		SetPainterSettings.I.SetColor (color);
	}

	public void UpdateLight()
	{
		// Only the highlight group for this item's side is cleared: side 0 uses selectColorBtns1,
		// and side 1 uses selectColorBtns or pickers depending on flag. Any other side clears
		// nothing. In every case this item's own lght objects are then switched on.
		if (side == 0) {
			foreach (GameObject item in Game.I.selectColorBtns1) {
				item.transform.GetChild (0).gameObject.SetActive (false);
			}
		} else if (side == 1 && flag == 0) {
			foreach (GameObject item in Game.I.selectColorBtns) {
				item.transform.GetChild (0).gameObject.SetActive (false);
			}
		} else if (side == 1 && flag == 1) {
			foreach (GameObject item in Game.I.pickers) {
				item.transform.GetChild (1).gameObject.SetActive (false);
			}
		}

		foreach (GameObject item in lght) {
			item.SetActive (true);
		}
	}

	//SEQUINS

	public void SetMask()
	{
		PlayerPrefs.SetInt ("SequinsMask",indexColor);
		Segmenting.I.SetMask(mask, mask2, shadow);
	}

	public void ShowCellDialog()
	{
		Game.I.currentMakedItem = this;
		Game.I.cellDialog.SetActive (true);
	}

	public void RemoveItem()
	{
		int presetCounter = PlayerPrefs.GetInt ("PresetCounter");

		// Shifts the later presets down one slot over this one. For example, with PresetCounter 3
		// and makedNum 2, slots 1, 2 and 3 take the contents of slots 2, 3 and 4.
		for (int i = makedNum-1; i < presetCounter; i++) {
			PlayerPrefs.SetString(Game.I.presetName + i, PlayerPrefs.GetString(Game.I.presetName + (i+1)));
		}

		// When grid children are in makedNum order, child index makedNum is the item after this
		// one. Each following item's number drops by one so it still points at its shifted slot.
		for (int i = makedNum; i < MakeGenerator.Instance.makeGrid.transform.childCount; i++) {
			MakeGenerator.Instance.makeGrid.transform.GetChild(i).GetComponent<Item>().makedNum--;
		}

		PlayerPrefs.SetInt("PresetCounter",presetCounter-1);
		
        // This item is removed from the resizer's list before being destroyed, so later UpdateGrid
        // calls do not reach its sprite.
        MakeGenerator.Instance.makeGridResizer.grid.enabled = true;
        MakeGenerator.Instance.makeGridResizer.items.Remove(this.gameObject.GetComponent<UI2DSprite>());
        MakeGenerator.Instance.makeGrid.GetComponent<UIGrid>().Reposition();

        Destroy(this.gameObject);
	}

	//COLORS BY NUMBERS
	public void SaveIndex()
	{
		PlayerPrefs.SetInt ("ColorsByNumbersIndex", indexColor);
		PlayerPrefs.SetInt ("ColorsByNumbersCategory", category);
        // The index and category are always saved first. When an interstitial may show, the scene
        // loads at once. Otherwise a ready rate-us timer shows that dialog instead of loading.
        if (AdMob.Instance && AdMob.Instance.intBannerCanShow)
        {
            SceneController.Instance.ShowLoadingScreen();
            SceneManager.LoadSceneAsync("ColorsByNumbers");
        }
        else
        {
            if (RateUsDialogTimer.Instance.ready)
            {
                RateUsDialog.Instance.ShowRateUsDialog();
            }
            else
            {
                SceneController.Instance.ShowLoadingScreen();
                SceneManager.LoadSceneAsync("ColorsByNumbers");
            }
        }
    }

	public void SetColor()
	{
		ColorsByNumbers.Instance.currentColor = GetComponent<UI2DSprite>().color;
		ColorsByNumbers.Instance.currentNumber = indexColor;
		// While hints are active, picking a colour also spends a hint on that number.
		if (ColorsByNumbersHints.Instance.active) {
						ColorsByNumbersHints.Instance.UseHint(indexColor);
				}
	}
}
