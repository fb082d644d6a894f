/*
 * Builds a pool of lock-item widgets under a grid, then binds them to one category at a time from
 * RewardedVideoController data. Start hides the grid and SpawnItems adds itemsPerFrame widgets
 * each frame until maxItems exist, then hands the list to the grid and refreshes the menu.
 * UpdateItemsAndShow rebinds the pool to a category's list. If that list is longer than the pool,
 * it first grows the pool at once. It hides surplus widgets, loads sprites named in
 * SelectItemsSettings, and shows the grid again. levelItems[i] always displays currentItems[i],
 * and rvc is only set in Start, so UpdateItemsAndShow needs Start to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectGenerator : MonoBehaviour
{
    public static SelectGenerator Instance;
    public bool useGenerator;
    public GameObject lockItemPrefab;
    public GridResizer gridScript;
    /// <summary>
    /// Target pool size; UpdateItemsAndShow raises it to a longer category's count and nothing
    /// lowers it.
    /// </summary>
    public int maxItems = 40;
    public List<SelectItem> levelItems = new List<SelectItem>();
    /// <summary>
    /// The count is checked only after a whole batch, so it can pass maxItems: 3 per frame with 40
    /// yields 42 widgets, while 2 per frame fills 40 in 20 frames.
    /// </summary>
    public int itemsPerFrame = 2;


    public SelectItemsSettings itemsSettings;

    private WaitForEndOfFrame wfeof = new WaitForEndOfFrame();

    private RewardedVideoController rvc;
    /// <summary>
    /// Widgets created so far, shared by SpawnItems and Spawn.
    /// </summary>
    private int currentItemCnt;

    private GameObject selectSpritesPrefab;
    public Sprite[] itemsSprites;

    /// <summary>
    /// Taken by reference from RewardedVideoController, so each entry's lockItem write lands in
    /// that shared data.
    /// </summary>
    public List<ListItem> currentItems = new List<ListItem>();


    private LockedItem li;
    private GameObject bigPictureButton;

    public static event ChangeCategoryEvent OnChangeCategory;
    public delegate void ChangeCategoryEvent(int categoryIndex);

    void Awake()
    {
        Instance = this;
    }

	void Start () {
        rvc = RewardedVideoController.Instance;
        gridScript.gameObject.SetActive(false);
        StartCoroutine(SpawnItems());
    }

    /// <summary>
    /// Each pass adds one batch, waits for the frame's end, then starts a fresh coroutine for the
    /// next batch.
    /// </summary>
    IEnumerator SpawnItems()
    {

        for (int i = 0; i < itemsPerFrame; i++)
        {
            GameObject item = NGUITools.AddChild(gridScript.gameObject, lockItemPrefab);


            SelectItem selectItem = new SelectItem();
            selectItem.lockItem = item.GetComponent<CustomVideoCountLI>();
            selectItem.settingsItem = item.GetComponent<Item>();

            levelItems.Add(selectItem);


            currentItemCnt++;
        }

        yield return wfeof;

        if (currentItemCnt >= maxItems)
        {
            gridScript.SetSelectWidgets(levelItems);
            gridScript.UpdateGrid();
            MiddleMenu.Instance.UpdateMenu();
        }
        else
        {
            StartCoroutine(SpawnItems());
        }
    }

    /// <summary>
    /// Synchronous growth for an oversized category, e.g. a pool of 40 and a category of 55 adds 15
    /// widgets in one call, then refreshes the grid and Game's select mode.
    /// </summary>
    void Spawn()
    {
        while (currentItemCnt < maxItems)
        {


            GameObject item = NGUITools.AddChild(gridScript.gameObject, lockItemPrefab);

            SelectItem selectItem = new SelectItem();
            selectItem.lockItem = item.GetComponent<CustomVideoCountLI>();
            selectItem.settingsItem = item.GetComponent<Item>();

            levelItems.Add(selectItem);

            currentItemCnt++;
        }


        gridScript.SetSelectWidgets(levelItems);
        gridScript.UpdateGrid();
        Game.I.UpdateSelectMode();

    }

    public void UpdateItemsAndShow(int catIndex)
    {
        // delete all local listItem.lockItem
        for (int l = 0; l < currentItems.Count; l++)
        {
            // Unlinks the previous category's entries so they no longer point at widgets about to
            // show other data.
            currentItems[l].lockItem = null;
        }

        currentItems = rvc.lockItems[catIndex].listItems;

        // max items from server data
        int serverItemsCount = currentItems.Count;

        // big pictures enable 
        bool bigPictures = rvc.lockItems[catIndex].isBigPicture;

        // Example: 52 server items against 40 sets maxItems to 52 and Spawn adds 12 widgets before
        // binding.
        if (serverItemsCount > maxItems)
        {
            maxItems = serverItemsCount;
            Spawn();
        }

        gridScript.gameObject.SetActive(false);

        for (int si = 0; si < levelItems.Count; si++)
        {
            // With 30 server items, widgets 30 and up are hidden and skipped.
            if (si > serverItemsCount - 1)
            {
                levelItems[si].lockItem.gameObject.SetActive(false);
                continue;
            }

            SetLockItemValues(si);
            // Uses the same index into settingsList, so that list needs at least as many entries
            // as the server list.
            SetSettingsValues(si, catIndex);

            levelItems[si].lockItem.name = "LockItem" + levelItems[si].lockItem.typeLock + si;
            levelItems[si].settingsItem.UpdateSprites();

            levelItems[si].lockItem.gameObject.SetActive(true);

            // The widget must have a direct child named BigPictureButton.
            bigPictureButton = levelItems[si].lockItem.transform.Find("BigPictureButton").gameObject;

            
            if (bigPictures)
            {
                bigPictureButton.SetActive(true);
                bigPictureButton.GetComponent<BigPictureItem>().SetIndex(si,catIndex);
            }
            else
            {
                bigPictureButton.SetActive(false);
            }

            // Any LockedItem left from the previous category is locked and then removed; category
            // items get a fresh one below.
            li = levelItems[si].lockItem.gameObject.GetComponent<LockedItem>();

            // CATEGORY ITEM
            
            if (li != null)
            {
                li.LockItem();
                Destroy(li);
            }

            // if isCategoryItem, add script again
            if (currentItems[si].categoryItem)
            {
                li = levelItems[si].lockItem.gameObject.AddComponent<LockedItem>();
            }
        }
         
        // Runs after every shown entry has been linked to its widget by SetLockItemValues.
        rvc.InitLockItems();
        
        gridScript.gameObject.SetActive(true);
        gridScript.UpdateScroll();
        if (OnChangeCategory != null)
        {
            OnChangeCategory(catIndex);
        }
    }

    /// <summary>
    /// Copies the six lock fields from data to widget and links the data entry back to that widget.
    /// </summary>
    void SetLockItemValues(int index)
    {
        levelItems[index].lockItem.lockOnStart   = currentItems[index].lockOnStart;
        levelItems[index].lockItem.price         = currentItems[index].price;
        levelItems[index].lockItem.typeLock      = currentItems[index].typeLock;
        levelItems[index].lockItem.useChoice     = currentItems[index].useChoice;
        levelItems[index].lockItem.levelNumber   = currentItems[index].levelNumber;
        levelItems[index].lockItem.videosToUnlock = currentItems[index].videosToUnlock;
        currentItems[index].lockItem                 = levelItems[index].lockItem;
    }

    void SetSettingsValues(int itemIndex, int catIndex)
    {
        // Path is folder/itemName/iconName relative to a Resources folder; a missing asset loads
        // as null.
        levelItems[itemIndex].settingsItem.activeSprite     = LoadSprite(itemsSettings.folder + "/" + itemsSettings.selectItems[catIndex].itemName + "/" + itemsSettings.selectItems[catIndex].settingsList[itemIndex].activeIconName);
        levelItems[itemIndex].settingsItem.inactiveSprite   = LoadSprite(itemsSettings.folder + "/" + itemsSettings.selectItems[catIndex].itemName + "/" + itemsSettings.selectItems[catIndex].settingsList[itemIndex].inactiveIconName);
        
        // Both values are 1-based: item 0 of category 2 gets indexColor 1, category 3.
        levelItems[itemIndex].settingsItem.indexColor       = itemIndex + 1;
        levelItems[itemIndex].settingsItem.category         = catIndex + 1;
        
        levelItems[itemIndex].settingsItem.procentObj.SetActive(false);
    }

    void LoadSpritesByCatIndex(int catIndex)
    {
        // Loads the prefab named SelectTextures plus the index, e.g. SelectTextures2.
        selectSpritesPrefab = Resources.Load("SelectTextures" + catIndex, typeof(GameObject)) as GameObject;
        itemsSprites = selectSpritesPrefab.GetComponent<SelectSpritesHelper>().itemsSprites;
    }

    Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }
}


[System.Serializable]
public class SelectItem
{
    public CustomVideoCountLI lockItem;
    public Item settingsItem;
}
