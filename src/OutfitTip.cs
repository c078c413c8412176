/*
 * Fills an outfit tip panel. Init caches the item viewer, stat labels and skill-area widgets by
 * child path and must run before SetID. SetID first looks up display info for the id. When it is
 * found, SetID reads the OutfitData row (system data 47) and fills limit type, defence and HP. It
 * names the special stat from system data 49 and shows the first passive skill's description if
 * there is one. It then starts an async icon load for the active skill. Missing item info removes
 * the item-tip module instead.
 */
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// 时装Tip脚本
/// </summary>
public class OutfitTip : BaseMono
{
    private CommandChannel _channel = null;
    private ItemViewer _item = null;
    private UILabel _limitType = null;
    private UILabel _Defence = null;
    private UILabel _HP = null;
    private UILabel _specialName = null;
    private UILabel _specialValue = null;
    private UILabel _suitName = null;
    private UILabel _suitValue = null;

    private UILabel _lbl_skillDesc = null;
    private UILabel _skillName = null;
    private UILabel _skillDesc = null;
    private UI2DSprite _skillIcon = null;

    public void Init(CommandChannel channel)
    {
        _channel = channel;
        _item = transform.Find("item").GetComponent<ItemViewer>();
        _limitType = transform.Find("LimitType").GetComponent<UILabel>();
        _Defence = transform.Find("Defence").GetComponent<UILabel>();
        _HP = transform.Find("HP").GetComponent<UILabel>();
        _specialName = transform.Find("SpecialName").GetComponent<UILabel>();
        _specialValue = transform.Find("SpecialValue").GetComponent<UILabel>();
        _suitName = transform.Find("SuitName").GetComponent<UILabel>();
        _suitValue = transform.Find("SuitValue").GetComponent<UILabel>();
        _skillIcon = transform.Find("SkillArea/Skill").GetComponent<UI2DSprite>();
        _skillName = transform.Find("SkillArea/SkillName").GetComponent<UILabel>();
        _skillDesc = transform.Find("SkillArea/SkillDesc").GetComponent<UILabel>();
        _lbl_skillDesc = GetChildComponent<UILabel>(this.gameObject, "lbl_skillDesc");
    }

    public void SetID(int itemID)
    {
        var iteminfo = _channel.PostCommand("GetItemInfo", itemID) as ItemInfo;
        if (iteminfo != null)
        {
            _item.SetInfo(iteminfo);
            var wearInfo = _channel.PostCommand("getSystemData", 47, itemID) as OutfitData;

            // type indexes the shared ItemTip.LimitType table directly, so it must be a valid
            // index there.
            _limitType.text = ItemTip.LimitType[wearInfo.type];
            _Defence.text = wearInfo.defence.ToString();
            _HP.text = wearInfo.hp.ToString();

            var specialType = _channel.PostCommand("getSystemData", 49, wearInfo.specialType) as PropbaseData;
            _specialName.text = specialType.name;
            _specialValue.text = wearInfo.specialValue.ToString();
            //如果没有被动技能Id,隐藏描述
            if (string.IsNullOrEmpty(wearInfo.passiveSkillIDs))
            {
                NGUITools.SetActive(_lbl_skillDesc.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_lbl_skillDesc.gameObject, true);
                // passiveSkillIDs is a '|'-separated list and only the first id is used, so
                // "12|34" shows the description of skill 12.
                string[] passiveSkillIds = wearInfo.passiveSkillIDs.Split('|');
                SkillData passiveSkillData = _channel.PostCommand("getSystemData", 64, int.Parse(passiveSkillIds[0])) as SkillData;
                _lbl_skillDesc.text = passiveSkillData.describe;
            }
            

            // This lookup passes an extra argument of 2, which the passive lookup does not. A null
            // result leaves the skill area showing whatever it had before.
            SkillData skillinfo = _channel.PostCommand("getSystemData", 64, wearInfo.skillID, 2) as SkillData;
            if (skillinfo != null)
            {
                // Name and description are set at once, but the icon arrives later through
                // LoadTextureCompletedHandler.
                ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(skillinfo.iconID, ResType.png),
                    LoadTextureCompletedHandler);
                _skillName.text = skillinfo.name;
                _skillDesc.text = skillinfo.describe;
            }
        }
        else
        {
            _channel.PostCommand("moduleRemove", ModuleConst.MODULE_ITEMTIP);
        }
    }
    /// <summary>
    /// Builds a sprite from the loaded texture. If the resource is not a texture or failed to load,
    /// the icon keeps its previous sprite.
    /// </summary>
    private void LoadTextureCompletedHandler(string resName)
    {
        Texture2D tex = ioo.resourceManager.GetResource<Texture2D>(resName);
        if (tex != null)
        {
            // The sprite covers the full texture, with its pivot at the centre.
            _skillIcon.sprite2D = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }
}
