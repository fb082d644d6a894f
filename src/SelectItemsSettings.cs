/*
 * Inspector data for SelectGenerator's sprite paths: a root folder, then per category a name and
 * per item its active and inactive icon names. The data is indexed by category and then by item
 * position.
 */
using UnityEngine;

public class SelectItemsSettings : MonoBehaviour {

    public string folder;
    public System.Collections.Generic.List<ListItemSettingsCBN> selectItems = new System.Collections.Generic.List<ListItemSettingsCBN>();

}

[System.Serializable]
public abstract class ItemSettings
{
    public string itemName;
}

[System.Serializable]
public class ItemSettingsCBN : ItemSettings
{
    public string activeIconName;
    public string inactiveIconName;
}

[System.Serializable]
public class ListItemSettingsCBN : ItemSettings
{
    public System.Collections.Generic.List<ItemSettingsCBN> settingsList = new System.Collections.Generic.List<ItemSettingsCBN>();
}
