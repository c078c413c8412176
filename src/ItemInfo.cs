/*
 * Describes an inventory item for display and loads its icon into NGUI 2D sprites. GetItemInfo
 * builds an instance from an item id by reading the matching system data record. SetSprite or
 * SetBigSprite then start a texture load, and the completion handler picks the target sprite from
 * the texture name and the item type. The sprite reference and scale are stored before the load
 * because the handler reads them when it runs.
 */
using System;
using UnityEngine;

public class ItemInfo
{
	public const int WEAPON = 1;

	public const int OUTIFT = 2;

	public const int ADDONS = 3;

	public const int ITEMS = 4;
    public const int NEWSLOT = 4;
	public int ID;

	public int DecomposedID;

	public string Name;

	public string descript;

	public string iconName;

	public int Type;

	public int Count;

    public int DecomposedCount;
    public UI2DSprite uiSprite;
    public UI2DSprite bigUiSprite;
    public int StarLevel;

	//是否已强化
	public int isPlus;

	//是否新图标
	public bool IsNew;

	//装备阶段
	public int RankLev;

    /// <summary>
    /// Scale passed to the sprite setters; a value of 1 makes the loaded sprite pixel-perfect, and
    /// any other value keeps its size.
    /// </summary>
    private float bigScale;
    private float scale;

	public static ItemInfo GetItemInfo(CommandChannel channel, int itemID)
	{
		FileDataManagerLagacy sys = FileDataManagerLagacy.GetInstance();
        ItemInfo item = new ItemInfo();
		item.ID = itemID;
		// The item kind is the id divided by 10000000, e.g. 20000123 gives 2, an outfit. Ids
		// outside 1 to 5 leave every descriptive field at its default.
		item.Type = itemID / 10000000;
		switch (item.Type)
		{
			case WEAPON:
				WeaponData wData = sys.GetSystemData(74, itemID) as WeaponData;
				item.iconName = wData.iconID;
				item.Name = wData.name;
				item.descript = wData.descript;
				item.StarLevel = wData.starLevel;
				item.isPlus = wData.additionLevel;
				item.DecomposedID = wData.transformID;
                item.DecomposedCount = wData.materialCount;
				break;
			case OUTIFT:
				OutfitData oData = sys.GetSystemData(47, itemID) as OutfitData;
				item.iconName = oData.iconID;
				item.Name = oData.name;
				item.descript = oData.descript;
				item.StarLevel = oData.starLevel;
				item.isPlus = oData.additionLevel;
				item.DecomposedID = oData.transformID;
                item.DecomposedCount = oData.materialCount;
				break;
			case ADDONS:
				AddonsData aData = sys.GetSystemData(1, itemID) as AddonsData;
				item.iconName = aData.iconID;
				item.Name = aData.name;
				item.descript = aData.descript;
				item.StarLevel = aData.starLevel;
				item.isPlus = aData.additionLevel;
				item.DecomposedID = aData.transformID;
                item.DecomposedCount = aData.materialCount;
				break;
			// Plain items and case 5 set no addition level, transform id or material count.
			case ITEMS:
				ItemData iData = sys.GetSystemData(30, itemID) as ItemData;
				item.iconName = iData.icon;
				item.Name = iData.name;
				item.descript = iData.descript;
				item.StarLevel = iData.starLevel;
				break;
            case 5:
                NewslotData nData = sys.GetSystemData(45, itemID) as NewslotData;
                item.iconName = nData.icon;
                item.Name = nData.name;
                item.descript = nData.descript;
                item.StarLevel = nData.starLevel;
                break;
		}
		item.IsNew = false;
		return item;
	}

    /// <summary>
    /// Loads the plain icon name for the big sprite.
    /// </summary>
    public void SetBigSprite(UI2DSprite spr, float _scale = 0)
    {
        this.bigUiSprite = spr;
        bigScale = _scale;
        ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(this.iconName, ResType.png), LoadTextureCompletedHandler);
    }
	public void SetSprite (UI2DSprite spr, float _scale = 0)
	{
        this.uiSprite = spr;
        scale = _scale;
        // Types other than 4 and 5 load the icon name with an x suffix. A texture that is already
        // loaded is applied at once; otherwise the handler runs when loading completes.
        string texName = iconName;
        if (Type != 4 && Type != 5)
        {
            texName = iconName + "x";
        }
        ResData data = ioo.resourceManager.InitResData(texName, ResType.png);
        if (data.state == ResState.Done)
        {
            LoadTextureCompletedHandler(texName);
        }
        else
        {
            ioo.resourceManager.StartLoadOne(data, LoadTextureCompletedHandler);
        }
	}

    private void LoadTextureCompletedHandler(string resName)
    {
        Texture2D tex = ioo.resourceManager.GetResource<Texture2D>(resName);
		if(tex != null)
		{
			// Names containing x, and types 4 and 5, go to the small sprite; anything else goes to
			// bigUiSprite.
			if(resName.Contains("x") || Type == 4 || Type == 5)
			{
				// The pivot is given in the 0–1 range Sprite.Create expects, (0.5, 0.5) being the centre.
				uiSprite.sprite2D = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				if (scale == 1)
				{
					uiSprite.MakePixelPerfect();
				}
			}
			else
			{
				bigUiSprite.sprite2D = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				if (bigScale == 1)
				{
					bigUiSprite.MakePixelPerfect();
				}
			}
		}
    }
}
