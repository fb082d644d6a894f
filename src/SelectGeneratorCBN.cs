/*
 * Builds the colour-by-numbers selection grid in one coroutine. Each configured category gets one
 * widget per element, and the coroutine yields a frame after each category. Sprites come from
 * Resources paths made from the category number and element index, with suffixes _1 (active), _2
 * (inactive) and _3 (first child's image). Widgets from the fourth category onward start locked
 * and are stored in order into RewardedVideoController's first lock list. Once all widgets exist,
 * the grid gets them, lock items are initialised and the grid is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectGeneratorCBN : MonoBehaviour {

    #region Fields
    public GameObject lockItemPrefab;
    public GridResizer gridScript;
    public List<Category> categories;

    private string locationsPath = "ColorsByNumbersIcons/IconCategory";
    private int maxItems;
    private int currentItemCnt;
    private string itemPrefix = "Pictures";
    public List<SelectItem> levelItems = new List<SelectItem>();

    private WaitForEndOfFrame wfeof = new WaitForEndOfFrame();
    #endregion

   void Start () {
        StartCoroutine(SpawnItems());
    }

    IEnumerator SpawnItems()
    {
        // Both loops are 1-based; i-1 indexes the list.
        for (int i = 1; i <= categories.Count;i++)
        {
            for (int j = 1; j <= categories[i-1].numberOfElements; j++)
            {
                GameObject item = NGUITools.AddChild(gridScript.gameObject, lockItemPrefab);

                SelectItem selectItem = new SelectItem();
                selectItem.lockItem = item.GetComponent<CustomVideoCountLI>();
                selectItem.settingsItem = item.GetComponent<Item>();

                levelItems.Add(selectItem);

                selectItem.settingsItem.indexColor = j;
                selectItem.settingsItem.category = categories[i-1].number;
                // Example: category number 3 and element 5 load
                // "ColorsByNumbersIcons/IconCategory3Pictures5_1".
                selectItem.settingsItem.activeSprite = Resources.Load<Sprite>(locationsPath + categories[i-1].number + itemPrefix + j + "_1");
                selectItem.settingsItem.inactiveSprite = Resources.Load<Sprite>(locationsPath + categories[i-1].number + itemPrefix + j + "_2");
                item.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>(locationsPath + categories[i-1].number + itemPrefix + j + "_3");

                // Goes by list position, not category.number. currentItemCnt counts only locked
                // widgets, so the k-th locked widget fills listItems[k].
                if (i >= 4)
                {
                    selectItem.lockItem.available = false;
                    selectItem.lockItem.lockOnStart = true;
                    selectItem.lockItem.localLockUI.SetActive(true);
                    RewardedVideoController.Instance.lockItems[0].listItems[currentItemCnt].lockItem = selectItem.lockItem;

                    currentItemCnt++;
                }
            }
            yield return wfeof;
        }

        gridScript.SetSelectWidgets(levelItems);
        gridScript.UpdateGrid();
        // Called only after every locked widget has been linked.
        RewardedVideoController.Instance.InitLockItems();
        gridScript.gameObject.SetActive(true);
    }
}
