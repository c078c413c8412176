/*
 * Fills an addon detail panel with data fetched through a command channel. Init must run first: it
 * caches the child labels and the skill icon sprite by hierarchy path. SetID then posts lookup
 * commands for the item, its addon record, its special property and its skill, and writes the
 * results into those widgets. The skill icon arrives later, because a resource load is started and
 * its completion handler turns the loaded texture into a sprite. When the item lookup yields
 * nothing, the panel asks the channel to remove the item tip module instead.
 */
using UnityEngine;

public class AddonsTip : BaseMono 
{
    private CommandChannel _channel;
    private ItemViewer _item;
    private UILabel _limitType;
    private UILabel _HP;
    private UILabel _specialName;
    private UILabel _specialValue;
    private UILabel _suitName;
    private UILabel _suitValue;
    private UILabel _skillName;
    private UILabel _skillDesc;

    private UI2DSprite _skillIcon;

    public void Init(CommandChannel channel) 
    {
        _channel = channel;
        // Paths are relative to this object's transform, so a renamed or moved child makes Find
        // return null and the GetComponent call fail.
        _item = this.transform.Find("item").GetComponent<ItemViewer>();
        _limitType = this.transform.Find("LimitType").GetComponent<UILabel>();
        _HP = this.transform.Find("HP").GetComponent<UILabel>();
        _specialName = this.transform.Find("SpecialName").GetComponent<UILabel>();
        _specialValue = this.transform.Find("SpecialValue").GetComponent<UILabel>();
        _skillIcon = this.transform.Find("SkillArea/Skill").GetComponent<UI2DSprite>();
        _skillName = this.transform.Find("SkillArea/SkillName").GetComponent<UILabel>();
        _skillDesc = this.transform.Find("SkillArea/SkillDesc").GetComponent<UILabel>();
    }

    public void SetID(int itemID)
    {
        ItemInfo itemInfo = _channel.PostCommand("GetItemInfo",itemID) as ItemInfo;
        if(itemInfo != null)
        {
            _item.SetInfo(itemInfo);
            AddonsData data = _channel.PostCommand("getSystemData", EXCEL_TYPE.ADDONS, itemID) as AddonsData;
            // data.type indexes ItemTip.LimitType, which has four entries, so values 0 to 3 are
            // valid; for example, 2 shows the third label.
            _limitType.text = ItemTip.LimitType[data.type];
            _HP.text = data.hp.ToString();

            // specialType is only a key into the property table; the name comes from there, while
            // the shown value comes from the addon record itself.
            PropbaseData property = _channel.PostCommand("getSystemData", EXCEL_TYPE.PROPBASE, data.specialType) as PropbaseData;
            _specialName.text = property.name;
            _specialValue.text = data.specialValue.ToString();

            SkillData skill = _channel.PostCommand("getSystemData", EXCEL_TYPE.SKILL, data.skillID,2) as SkillData;
            // If no skill is found, the skill name, description and icon keep whatever an earlier
            // SetID wrote.
            if(skill != null)
            {
                // Loading is asynchronous, so the icon may appear after the labels; the handler
                // receives the resource name to look up.
                ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(skill.iconID, ResType.png), LoadTextureCompletedHandler);

                _skillName.text = skill.name;
                _skillDesc.text = skill.describe;
            }
        }
        else
        {
            _channel.PostCommand("moduleRemove", ModuleConst.MODULE_ITEMTIP);
        }


    }

    void LoadTextureCompletedHandler(string resName)
    {
        Texture2D texture = ioo.resourceManager.GetResource<Texture2D>(resName);
        if (texture != null)
        {
            // The sprite covers the whole texture, with its pivot at the centre (0.5, 0.5).
            _skillIcon.sprite2D = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
