/*
 * Fills a material tip panel for one item id. Init must run first: it keeps the channel and finds
 * the icon, name, count, description and extra-type label children by path. SetID branches on
 * Util.GetExcelType. For type 45 it shows NewslotData text and hides the count and extra label.
 * For type 30 it shows ItemData text and a count chosen by the item's type. Any other type leaves
 * the panel unchanged.
 */
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// 材料Tip脚本
/// </summary>
public class OtherItemTip : MonoBehaviour
{
    private CommandChannel _channel = null;
    private UI2DSprite _itemIcon = null;
    private UILabel _itemName = null;
    private UILabel _count = null;
    private UILabel _itemDesc = null;
	
	private UILabel _othertypelabel = null;

    public void Init(CommandChannel channel)
    {
        _channel = channel;
        _itemIcon = transform.Find("Item").GetComponent<UI2DSprite>();
        _itemName = transform.Find("ItemName").GetComponent<UILabel>();
        _count = transform.Find("Count").GetComponent<UILabel>();
        _itemDesc = transform.Find("ItemDesc").GetComponent<UILabel>();
		
		_othertypelabel = transform.Find("othertypelabel").GetComponent<UILabel>();
    }

    public void SetID(int itemID)
    {
        int excelType = Util.GetExcelType(itemID);
        if (excelType == 45)
        {
            // Both the config row and the display info must resolve. If either is null, the panel
            // stays as it was, and the tip module is not removed here.
            var slotdata = _channel.PostCommand("getSystemData", 45, itemID) as NewslotData;
            var iteminfo = _channel.PostCommand("GetItemInfo", itemID) as ItemInfo;
            if (slotdata != null && iteminfo != null)
            {
                iteminfo.SetSprite(_itemIcon);
                _itemName.text = slotdata.name;
                _itemDesc.text = slotdata.descript;
				NGUITools.SetActive(_othertypelabel.gameObject, false);
                NGUITools.SetActive(_count.gameObject, false);
            }
        }
        else if (excelType == 30)
        {
            var adderdata = _channel.PostCommand("getSystemData", 30, itemID) as ItemData;
            var iteminfo = _channel.PostCommand("GetItemInfo", itemID) as ItemInfo;
            if (adderdata != null && iteminfo != null)
            {
                iteminfo.SetSprite(_itemIcon);
                _itemName.text = adderdata.name;
                GameUserBusinessObject userbusiness = _channel.PostCommand("getBusiness", "user") as GameUserBusinessObject;
                // The count depends on the item's type. Types 6 and 15 show no count, and 15 also
                // hides the extra label. Types 8, 9, 11 and 18 read coin, crystal, friendPoint and
                // shancoin from the user record. Any other type shows the owned stack.
                switch (adderdata.type)
                {
                    case 6:
                        _count.text = string.Empty;
                        break;
                    case 15:
                        _othertypelabel.gameObject.SetActive(false);
                        _count.text = string.Empty;
                        break;
                    case 8:
                        _count.text = userbusiness.gameUserProto.coin.ToString();
                        break;
                    case 9:
                        _count.text = userbusiness.gameUserProto.crystal.ToString();
                        break;
                    case 11:
                        _count.text = userbusiness.gameUserProto.friendPoint.ToString();
                        break;
                    case 18:
                        _count.text = userbusiness.gameUserProto.shancoin.ToString();
                        break;
                    default:
                        var item = _channel.PostCommand("getBusiness", "item") as ItemBusinessObject;
                        // An item the player does not own has no entry, so the count falls back to
                        // "0" instead of reading stackNum.
                        if (item.GetItemByID(itemID) == null)
                        {
                            _count.text = "0";
                        }
                        else
                        {
                            _count.text = item.GetItemByID(itemID).stackNum.ToString();
                        }
                        break;
                }
                _itemDesc.text = adderdata.descript;
            }
            else
            {
                // If the type-30 row or display info is missing, asks the channel to remove the
                // whole item-tip module rather than show a half-filled panel.
                _channel.PostCommand("moduleRemove", ModuleConst.MODULE_ITEMTIP);
            }
        }
    }
}
