/*
 * Fills a weapon tip panel. Init caches the item viewer and stat labels by child path. SetID shows
 * the item info and reads the WeaponData row (system data 74) for limit type, power, attack, fire
 * rate and the special stat. When no item info exists, SetID removes the item-tip module instead.
 */
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// 武器Tip脚本
/// </summary>
public class WeaponTip : MonoBehaviour
{
    private CommandChannel _channel = null;
    private ItemViewer _item = null;
    private UILabel _limitType = null;
    private UILabel _power = null;
    private UILabel _attack = null;
    private UILabel _speed = null;          //shootSpeed
    private UILabel _specialName = null;      //specialType
    private UILabel _specialValue = null;     //specialValue
    private UILabel _suitName = null;
    private UILabel _suitValue = null;

    public void Init(CommandChannel channel)
    {
        _channel = channel;
        _item = transform.Find("item").GetComponent<ItemViewer>();
        _limitType = transform.Find("LimitType").GetComponent<UILabel>();
        _power = transform.Find("Power").GetComponent<UILabel>();
        _attack = transform.Find("Attack").GetComponent<UILabel>();
        _speed = transform.Find("Speed").GetComponent<UILabel>();
        _specialName = transform.Find("SpecialName").GetComponent<UILabel>();
        _specialValue = transform.Find("SpecialValue").GetComponent<UILabel>();
        _suitName = transform.Find("SuitName").GetComponent<UILabel>();
        _suitValue = transform.Find("SuitValue").GetComponent<UILabel>();
    }

    public void SetID(int itemID)
    {
        var iteminfo = _channel.PostCommand("GetItemInfo", itemID) as ItemInfo;
        if (iteminfo != null)
        {
            _item.SetInfo(iteminfo);
            var wearInfo = _channel.PostCommand("getSystemData", 74, itemID) as WeaponData;

            // type must be a valid index into ItemTip.LimitType.
            _limitType.text = ItemTip.LimitType[wearInfo.type];
            _power.text = wearInfo.power.ToString();
            _attack.text = wearInfo.attack.ToString();
            // Formats to two decimals with a per-second suffix, so 1.5 shows as "1.50/S".
            _speed.text = wearInfo.shootSpeed.ToString("0.00") + "/S";
            // specialType is an id looked up in system data 49. Only that row's name is shown,
            // next to the weapon's own specialValue.
            var specialType = _channel.PostCommand("getSystemData", 49, wearInfo.specialType) as PropbaseData;
            _specialName.text = specialType.name;
            _specialValue.text = wearInfo.specialValue.ToString();
        }
        else
        {
            _channel.PostCommand("moduleRemove", ModuleConst.MODULE_ITEMTIP);
        }
    }
}
