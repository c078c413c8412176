/*
 * Fills a skill tip panel. Init caches the icon and three labels by child path. SetID reads the
 * SkillData row (system data 64), starts an async icon load and fills the name, localized type and
 * description. If the row is missing, SetID removes the item-tip module instead.
 */
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// 技能Tip脚本
/// </summary>
public class SkillTip : MonoBehaviour
{
    private CommandChannel _channel = null;
    private UI2DSprite _skillIcon = null;
    private UILabel _skillName = null;
    private UILabel _skillType = null;
    private UILabel _skillDesc = null;

	    public void Init(CommandChannel channel)
    {
        _channel = channel;
        _skillIcon = transform.Find("Skill").GetComponent<UI2DSprite>();
        _skillName = transform.Find("SkillName").GetComponent<UILabel>();
        _skillType = transform.Find("SkillType").GetComponent<UILabel>();
        _skillDesc = transform.Find("SkillDesc").GetComponent<UILabel>();
    }

    public void SetID(int itemID)
    {
        SkillData skillinfo = _channel.PostCommand("getSystemData", 64, itemID) as SkillData;
        if (skillinfo != null)
        {
            ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(skillinfo.iconID, ResType.png),
                       LoadTextureCompletedHandler);
            _skillName.text = skillinfo.name;
            // Only the exact string "passive" gives the passive label; any other value, including
            // null, shows the active label.
            _skillType.text = skillinfo.skillType == "passive" ? GameTools.ToLanguage("被动技能") : GameTools.ToLanguage("主动技能");
            _skillDesc.text = skillinfo.describe;
        }
        else
        {
            _channel.PostCommand("moduleRemove", ModuleConst.MODULE_ITEMTIP);
        }
    }


    private void LoadTextureCompletedHandler(string resName)
    {
        // Runs after the load started in SetID; a null texture leaves the icon unchanged.
        Texture2D tex = ioo.resourceManager.GetResource<Texture2D>(resName);
        if (tex != null)
        {
            _skillIcon.sprite2D = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }
}
