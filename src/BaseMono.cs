using UnityEngine;

/// <summary>
/// Base of the game's views: finds children by name, builds item icon cells and posts textures
/// through the game's channel.
/// </summary>
public class BaseMono : MonoBehaviour
{
    /// <summary>
    /// Feature ids that the views ask "GetButtonIsOpen" about.
    /// </summary>
    public enum sModuleID
    {
        genernal = 104,
    }

    private static string[] _levelNames = { "", "d", "c", "b", "a", "s" };

    public GameObject self
    {
        get { return gameObject; }
    }

    /// <summary>
    /// The child of that name: a direct child first, otherwise the first one found deeper down;
    /// null when there is none.
    /// </summary>
    public GameObject GetChild(GameObject parent, string name)
    {
        Transform child = parent.transform.Find(name);
        if (child == null)
        {
            child = FindDeep(parent.transform, name);
        }
        return child == null ? null : child.gameObject;
    }

    private Transform FindDeep(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindDeep(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public T GetChildComponent<T>(GameObject parent, string name)
    {
        return GetChild(parent, name).GetComponent<T>();
    }

    public GameObject GetSelfChild(string name)
    {
        return GetChild(gameObject, name);
    }

    public T GetSelfChildComponent<T>(string name)
    {
        return GetChildComponent<T>(gameObject, name);
    }

    /// <summary>
    /// The UIData that holds a value on the object, added on first use.
    /// </summary>
    public UIData GetUIData(GameObject go)
    {
        UIData uiData = go.GetComponent<UIData>();
        if (uiData == null)
        {
            uiData = go.AddComponent<UIData>();
        }
        return uiData;
    }

    /// <summary>
    /// The grade sprite of an item: star level 1 to 5 gives d to s, and an addition level of 1
    /// the "plus" variant, e.g. (4, 1) gives "bg_equip_level_a1".
    /// </summary>
    public string GetCodeStar(int starLevel, int additionLevel)
    {
        return "bg_equip_level_" + _levelNames[starLevel] + (additionLevel == 1 ? "1" : string.Empty);
    }

    /// <summary>
    /// Instantiates the loaded prefab of that name under parent.
    /// </summary>
    public GameObject AddChild(GameObject parent, string prefabName)
    {
        return NGUITools.AddChild(parent, ioo.resourceManager.GetResource<GameObject>(prefabName));
    }

    /// <summary>
    /// Fills an item icon cell (the goodsItem prefab): the icon texture on img_goods, the grade on
    /// spr_star and the count on lbl_goodsNum, which is hidden for a count of 0. type is the
    /// item's table (Util.GetExcelType); the cell looks the same for every table.
    /// </summary>
    public void InitGoodsItem(GameObject item, string icon, int starLevel, int num, int type, int additionLevel = 0)
    {
        SetUITexture(GetChildComponent<UITexture>(item, "img_goods"), icon);
        GetChildComponent<UISprite>(item, "spr_star").spriteName = GetCodeStar(starLevel, additionLevel);
        GameObject numLabel = GetChild(item, "lbl_goodsNum");
        NGUITools.SetActive(numLabel, num > 0);
        numLabel.GetComponent<UILabel>().text = num.ToString();
    }

    /// <summary>
    /// Fills an item icon cell for an item id, reading its row from the table that the id names.
    /// An id of no known table leaves the cell as it is.
    /// </summary>
    public void ShowGoodsItem(CommandChannel channel, GameObject item, int id, int num)
    {
        int type = Util.GetExcelType(id);
        object data = channel.PostCommand("getSystemData", type, id);
        switch (type)
        {
            case 74:
                WeaponData weaponData = (WeaponData)data;
                InitGoodsItem(item, weaponData.thumbIconID, weaponData.starLevel, num, type, weaponData.additionLevel);
                break;
            case 47:
                OutfitData outfitData = (OutfitData)data;
                InitGoodsItem(item, outfitData.thumbIconID, outfitData.starLevel, num, type, outfitData.additionLevel);
                break;
            case 1:
                AddonsData addonsData = (AddonsData)data;
                InitGoodsItem(item, addonsData.thumbIconID, addonsData.starLevel, num, type, addonsData.additionLevel);
                break;
            case 30:
                ItemData itemData = (ItemData)data;
                InitGoodsItem(item, itemData.icon, itemData.starLevel, num, type);
                break;
            case 45:
                NewslotData newslotData = (NewslotData)data;
                InitGoodsItem(item, newslotData.icon, newslotData.starLevel, num, type);
                break;
        }
    }

    public void SetUITexture(UITexture texture, string name)
    {
        ioo.gameManager.channel.PostCommand("setUITexture", texture, name);
    }

    public void SetUITexture(UITexture texture, string name, float value)
    {
        ioo.gameManager.channel.PostCommand("setUITexture", texture, name, value);
    }
}
