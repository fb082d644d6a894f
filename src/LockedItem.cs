using UnityEngine;

/// <summary>
/// Manager for items, that can be unlocked by filling a number of colors in a category (used in 'Collections')
/// </summary>
public class LockedItem : MonoBehaviour
{
    // label, that shows how many paintings are left to unlock the category
    public UILabel counterLabel;

    // item sprite container
    private Transform categoryContainer;

    // number of painted items
    private int currentCompletedItems;

    // number of items to unlock the category
    public int itemsToUnlock = 10;

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps a hidden or destroyed item from
    /// getting category changes.
    /// </summary>
    private void OnEnable()
    {
        SelectGenerator.OnChangeCategory += CheckForComplete;
    }

    private void OnDisable()
    {
        SelectGenerator.OnChangeCategory -= CheckForComplete;
    }

    /// <summary>
    /// The container lookup happens in Awake so it runs before any category event can call LockItem
    /// or UpdateCounterLabel.
    /// </summary>
    private void Awake()
    {
        UnlockItem();
    }

    /// <summary>
    /// Checks if the category is complete (not a demo) or not. 
    /// </summary>
    /// <param name="categoryIndex">Category index</param>
    public void CheckForComplete(int categoryIndex)
    {
        // Below the threshold the progress label is updated; once it is reached the container is
        // hidden.
        if (!CheckItemsInCategory( categoryIndex))
        {
            UpdateCounterLabel();
        }
        else
        {
            LockItem();
        }
    }

    /// <summary>
    /// Сhecks the level for the number of painted images.
    /// </summary>
    /// <param name="categoryIndex">Category index</param>
    /// <returns>True, if the number of finished images is larger than the number of required images</returns>
    private bool CheckItemsInCategory(int categoryIndex)
    {
        // With no helper the count stays 0, so the item is treated as not yet complete.
        currentCompletedItems = 0;
        
        if (ColorsByNumbersHelper.Instance)
        {
            currentCompletedItems = ColorsByNumbersHelper.Instance.CheckPaintedInCategory( categoryIndex);
        }
        
        if (currentCompletedItems >= itemsToUnlock)
        {
            return true;
        }
        else
            return false;
    }

    public void LockItem()
    {
        categoryContainer.gameObject.SetActive( false);
    }

    private void UnlockItem()
    {
        categoryContainer = this.transform.Find( "CategoryContainer");
        categoryContainer.gameObject.SetActive( true);

        counterLabel = categoryContainer.Find( "CounterLabel").GetComponent<UILabel>();
    }

    private void UpdateCounterLabel()
    {
        // Example: 3 painted with a threshold of 10 shows "3/10".
        counterLabel.text = currentCompletedItems + "/" + itemsToUnlock;
    }
}
