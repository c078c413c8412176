/*
 * Fills one row of the equipment list from an EquipSettingModule.EquipSettingItem and keeps that
 * item for later lookup. InitItem shows the stats that fit the equip slot (attack for weapons,
 * defense and life for outfits, life for addons), the slot's weight count, the enhance level, a
 * grade sprite, the icon and a star rating. It also marks the row when its id is in the currently
 * equipped id list. Rows are reused by EquipListScrollView across refreshes, so anything InitItem
 * does not set stays as the previous item left it. GetItemData returns the item last passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// 单个装备信息的预制体
/// </summary>
public class EquipListItem : BaseMono
{
    public GameObject equipListItem;
    /// <summary>
    /// 装备狭缝贴图
    /// </summary>
    public UITexture tex_EquipIcon;
    /// <summary>
    /// 装备攻击力
    /// </summary>
    public UILabel l_AttackLabel;
    /// <summary>
    /// 装备名称
    /// </summary>
    public UILabel l_NameLabel;
    /// <summary>
    ///  装备等级
    /// </summary>
    public UISprite s_LevelSprite;
    /// <summary>
    /// 选择装备按钮
    /// </summary>
    public GameObject btn_EnterEquip;
    /// <summary>
    /// 背景图
    /// </summary>
    public UISprite s_Background;
    /// <summary>
    /// 攻击力
    /// </summary>
    public GameObject AttackHit;
    /// <summary>
    /// 防御力
    /// </summary>
    public GameObject Defense;
    /// <summary>
    /// 生命
    /// </summary>
    public GameObject Hp;
    /// <summary>
    /// 装备重量
    /// </summary>
    public UILabel l_weightLabel;
    /// <summary>
    /// 防御文本
    /// </summary>
    public UILabel l_DefenseLabel;
    /// <summary>
    /// 生命文本
    /// </summary>
    public UILabel l_HpLabel;
    /// <summary>
    /// 最大装备等级
    /// </summary>
    public UILabel l_MaxLevelLabel;
    /// <summary>
    /// 待表格对象
    /// </summary>
    public UITable weightTable;
    /// <summary>
    /// 选择的阴影框图
    /// </summary>
    public GameObject g_ItemSelectShadow;

    /// <summary>
    /// Receives the item id, the weight data and a back reference to this row in InitItem.
    /// </summary>
    public EnterEquipButton pEnterEquipButton;

    /// <summary>
    /// 当前装备信息
    /// </summary>
    private EquipSettingModule.EquipSettingItem pEquipSettingItem;
    /// <summary>
    /// 全部 显示的星星列表
    /// </summary>
    public List<UISprite> starList = new List<UISprite>();
    /// <summary>
    /// 显示出来的星星列表
    /// </summary>
    private List<UISprite> showStarList = new List<UISprite>();

    /// <summary>
    /// 初始化道具数据
    /// </summary>
    public void InitItem(EquipSettingModule.EquipSettingItem listItem, List<int> i_NowEquipItemIdList)
    {
        pEnterEquipButton.ItemId = listItem.i_ItemId;
        pEnterEquipButton.GirlsEquipWeight = listItem.girlsEquipWeight;
        pEnterEquipButton.equipListItem = this;
        // Only the three slot types below change which stat groups show; any other type leaves
        // AttackHit, Defense, Hp and the weight label as the previous item left them.
        if (listItem.type_EquipType == ProtoGirlEquipPosition.MainWeapon || listItem.type_EquipType == ProtoGirlEquipPosition.Weapon2)
        {
            AttackHit.SetActive(true);
            l_AttackLabel.text = listItem.i_ItemAttackHit.ToString();
            Defense.SetActive(false);
            Hp.SetActive(false);
            if (listItem.type_EquipType == ProtoGirlEquipPosition.MainWeapon)
            {
                // Weight comes from the counter for the matching slot, so the same weight object
                // yields different numbers for the main and the second weapon.
                l_weightLabel.text = listItem.girlsEquipWeight.i_Weapon1WeightCount.ToString();
            }
            else 
            {
              l_weightLabel.text = listItem.girlsEquipWeight.i_Weapon2WeightCount.ToString();
            }
        }
        else if (listItem.type_EquipType == ProtoGirlEquipPosition.Outfit)
        {
            AttackHit.SetActive(false);
            Defense.SetActive(true);
            l_DefenseLabel.text = listItem.i_OutfitDefense.ToString();
            Hp.SetActive(true);
            l_HpLabel.text = listItem.i_OutfitLife.ToString();
            l_weightLabel.text = listItem.girlsEquipWeight.i_OutfitWeightCount.ToString();
        }
        else if (listItem.type_EquipType == ProtoGirlEquipPosition.Addons)
        {
            AttackHit.SetActive(false);
            Defense.SetActive(false);
            Hp.SetActive(true);
            l_HpLabel.text = listItem.i_AddonsLife.ToString();
            l_weightLabel.text = listItem.girlsEquipWeight.i_AddonsWeightCount.ToString();
        }
        l_MaxLevelLabel.gameObject.SetActive(true);
        // Shows the current over the maximum enhance level; for example, 3 and 10 give "3/10".
        l_MaxLevelLabel.text = listItem.i_EnhanceLevel + "/" + listItem.i_maxEnhanceLevel;



        pEquipSettingItem = new EquipSettingModule.EquipSettingItem();
        pEquipSettingItem = listItem;
        l_AttackLabel.text = listItem.i_ItemAttackHit.ToString();
        l_NameLabel.text = listItem.s_ItemName;
        btn_EnterEquip.GetComponent<BoxCollider>().enabled = true;
        // Defaults to the not-equipped look; the loop below switches to the equipped look when
        // this item's id appears in i_NowEquipItemIdList.
        s_Background.gameObject.SetActive(false);
        btn_EnterEquip.GetComponent<BoxCollider>().enabled = true;
        g_ItemSelectShadow.GetComponent<UISprite>().spriteName = "btn_equip_setting_item_is_equip";

        // Stops at the first match, so duplicate ids in the list have no extra effect.
        for (int i = 0; i < i_NowEquipItemIdList.Count; i++)
        {
            if (listItem.i_ItemId == i_NowEquipItemIdList[i])
            {
                s_Background.gameObject.SetActive(true);
                btn_EnterEquip.GetComponent<BoxCollider>().enabled = true;
                g_ItemSelectShadow.GetComponent<UISprite>().spriteName = "btn_equip_setting_item_select";
                break;
            }            
        }
        // Levels 1 to 5 pick the d, c, b, a or s grade background, and an i_ItemPlus of 1 picks
        // the variant ending in 1; for example, level 4 with plus 1 gives "bg_equip_level_a1". A
        // level outside 1–5 leaves the previous sprite name.
        if (listItem.i_ItemLevel == 1)
        {
            if (listItem.i_ItemPlus == 1)
            {
                s_LevelSprite.spriteName = "bg_equip_level_d1";
            }
            else
            {
                s_LevelSprite.spriteName = "bg_equip_level_d";
            }           
        }
        if (listItem.i_ItemLevel == 2)
        {
            if (listItem.i_ItemPlus == 1)
            {
                s_LevelSprite.spriteName = "bg_equip_level_c1";
            }
            else
            {
                s_LevelSprite.spriteName = "bg_equip_level_c";
            }           
        }
        if (listItem.i_ItemLevel == 3)
        {
            if (listItem.i_ItemPlus == 1)
            {
                s_LevelSprite.spriteName = "bg_equip_level_b1";
            }
            else
            {
                s_LevelSprite.spriteName = "bg_equip_level_b";
            }
        }            
        if (listItem.i_ItemLevel == 4)
        {
            if (listItem.i_ItemPlus == 1)
            {
                s_LevelSprite.spriteName = "bg_equip_level_a1";
            }
            else
            {
                s_LevelSprite.spriteName = "bg_equip_level_a";
            }
        }            
        if (listItem.i_ItemLevel == 5)
        {
            if (listItem.i_ItemPlus == 1)
            {
                s_LevelSprite.spriteName = "bg_equip_level_s1";
            }
            else
            {
                s_LevelSprite.spriteName = "bg_equip_level_s";
            }
        } 

        // An empty icon name hides the texture instead of loading one.
        if (listItem.s_ItemIconName != string.Empty)
        {
            tex_EquipIcon.gameObject.SetActive(true);
            SetUITexture(tex_EquipIcon, listItem.s_ItemIconName, 1f);
        }
        else
        {
            tex_EquipIcon.gameObject.SetActive(false);
        }

        // Cleared first because the shown-star list is rebuilt on every call on a reused row.
        showStarList.Clear();
        for (int i = 0; i < starList.Count; i++)
        {
            // Shows the last i_MaxBreak stars and hides the rest. Example: with 5 stars and an
            // i_MaxBreak of 3, indices 0 and 1 are hidden and 2, 3 and 4 are shown; an i_MaxBreak
            // of 0 shows none, and one at or above the count shows all.
            if(i<starList.Count-listItem.i_MaxBreak)
            {
                starList[i].gameObject.SetActive(false);
            }
            else
            {
                starList[i].gameObject.SetActive(true);
                showStarList.Add(starList[i]);
            }
        }

        for (int i = 0; i < showStarList.Count; i++)
        {
            showStarList[i].gameObject.SetActive(true);
            // The first i_EquipRnak shown stars are lit and the rest use the hidden-star sprite;
            // for example, rank 1 with 3 shown stars lights only the first shown star.
            if (i < listItem.i_EquipRnak)
            {
                showStarList[i].spriteName = "bg_equip_setting_star";
            }
            else
            {
                showStarList[i].spriteName = "bg_equip_setting_hide_star";
            }
        }
        // Resizes the icon to its texture and lays out the weight table after the label texts
        // above have changed.
        tex_EquipIcon.MakePixelPerfect();
        weightTable.Reposition();
    }

    public void CloseItem()
    {
        // Acts on the object assigned to the equipListItem field, which need not be this
        // component's own GameObject.
        equipListItem.SetActive(false);
    }

    public void OpenItem()
    {
        equipListItem.SetActive(true);
    }

    public void SetIsEquip()
    {
    }

    public void SetUnEquip()
    {
        // Puts the row back to the not-equipped background; EquipListScrollView.RefreshStateById
        // calls it for items that are not in the equipped list.
        s_Background.gameObject.SetActive(false);
        btn_EnterEquip.GetComponent<BoxCollider>().enabled = true;
    }


    /// <summary>
    /// 获取当前装备信息
    /// </summary>
    public EquipSettingModule.EquipSettingItem GetItemData()
    {
        // Null until InitItem has run on this row.
        return pEquipSettingItem;
    }
}
