/*
 * Routes a tooltip request to one of several child panels, chosen by the table an item ID belongs
 * to. Init caches the panels once and scales the root by the UI scale constant. Show activates the
 * root, asks Util.GetExcelType for the ID's table, then enables, initialises and fills the
 * matching panel. Blueprints and plain items share one panel. LimitType holds the localized limit
 * labels that AddonsTip indexes, and clicking posts the module-removal command while Hide only
 * deactivates the object.
 */
using UnityEngine;

public class ItemTip : MonoBehaviour 
{
    private WeaponTip _weaponTip;
    private AddonsTip _addonsTip;
    private OutfitTip _outfitTip;
    private SkillTip _skillTip;
    private OtherItemTip _otherTip;
    /// <summary>
    /// Built once when the class is first used, so the language in effect then fixes the strings;
    /// the order matters because AddonsTip indexes this array by addon type.
    /// </summary>
    public readonly static string[] LimitType = new string[]{GameTools.ToLanguage("通用"), GameTools.ToLanguage("平衡型"), GameTools.ToLanguage("悬浮型"), GameTools.ToLanguage("重装型") };
    private CommandChannel _channel;


    public void Init(CommandChannel channel)
    {
        // Repeated Init calls do nothing, so a different channel passed later is ignored.
        if (_channel == null)
        {
            _channel = channel;

            _weaponTip = transform.Find("WeaponTip").GetComponent<WeaponTip>();
            _addonsTip = transform.Find("AddonsTip").GetComponent<AddonsTip>();
            _outfitTip = transform.Find("OutfitTip").GetComponent<OutfitTip>();
            _skillTip = transform.Find("SkillTip").GetComponent<SkillTip>();
            _otherTip = transform.Find("ItemTip").GetComponent<OtherItemTip>();
            gameObject.transform.localScale = Vector3.one * GameConstant.UI_SCALE;
        }
    }

    public void Show(int itemID) 
    {
        this.gameObject.SetActive(true);

        int type = Util.GetExcelType(itemID);

        // Unlisted types enable no panel, though the root is already active; panels enabled by
        // earlier calls are not turned off here.
        switch (type)
        {
            case EXCEL_TYPE.WEAPON:
                NGUITools.SetActive(_weaponTip.gameObject, true);
                // Each panel is re-initialised on every show, so AddonsTip repeats its child
                // lookups each time.
                _weaponTip.Init(_channel);
                _weaponTip.SetID(itemID);
                break;
            case EXCEL_TYPE.ADDONS:
                NGUITools.SetActive(_addonsTip.gameObject, true);
                _addonsTip.Init(_channel);
                _addonsTip.SetID(itemID);
                break;
            case EXCEL_TYPE.OUTFIT:
                NGUITools.SetActive(_outfitTip.gameObject, true);
                _outfitTip.Init(_channel);
                _outfitTip.SetID(itemID);
                break;
            case EXCEL_TYPE.BLUEPRINT:
                NGUITools.SetActive(_otherTip.gameObject, true);
                _otherTip.Init(_channel);
                _otherTip.SetID(itemID);
                break;
            case EXCEL_TYPE.ITEM:
                NGUITools.SetActive(_otherTip.gameObject, true);
                _otherTip.Init(_channel);
                _otherTip.SetID(itemID);
                break;
        }
    }
    /// <summary>
    /// Unlike Show, this does not activate this object itself.
    /// </summary>
    public void ShowSkill(int skillID)
    {
        NGUITools.SetActive(_skillTip.gameObject, true);
        _skillTip.Init(_channel);
        _skillTip.SetID(skillID);
    }

    public void OnClick() 
    {
        // Closing goes through the channel's module removal rather than Hide.
        _channel.PostCommand("moduleRemove", ModuleConst.MODULE_ITEMTIP);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
