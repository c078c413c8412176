/*
 * Fills an equipment detail panel from an EquipSettingItem and, for weapons, armor and addons,
 * shows each stat next to its difference from a remembered baseline item. SaveNowEquipItem stores
 * that baseline. InitProperty then picks one of three info panels by slot type and fills in stats,
 * remould level, skills and break/rank stars, measuring each stat against the baseline through
 * CompareMethod. When there is no usable baseline, or it shares the shown ID's prefix,
 * InitProperty makes the shown item the new baseline, so every delta for it comes out zero.
 * GetEquipId returns the ID that was shown last.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Awake and InitProperty use the widget fields below without null checks, so every panel, label,
/// arrow, table and star they touch has to be assigned before the component wakes or an item is
/// shown.
/// </summary>
public class EquipProperty : BaseMono
{
    public UILabel equipNameLabel;

    //武器装备信息
    public UILabel weaponInfoNameLabel;
    public UILabel outfitInfoNameLabel;
    public UILabel addonsInfoNameLabel;

    /// <summary>
    /// ID of the item last passed to InitProperty and returned by GetEquipId. It stays 0 until the
    /// first call, and it is 0 again after an empty slot is shown.
    /// </summary>
    int equipItemId = 0;
    //装备属性
    public GameObject weaponInfo;
    public GameObject outfitInfo;
    public GameObject addonsInfo;

    public GameObject outfitSkill;
    public GameObject addonsSkill;

    //Weapon*****************
    public UILabel weaponAttackHitLabel;
    public UILabel weaponFiringRateLabel;
    public UILabel weaponRealityBulletLabel;
    public UILabel weaponWeightLabel;
    public UISprite weaponAttackHitCompareArrow;
    public UISprite weaponRealityBulletCompareArrow;
    public UISprite weaponWeiponWeightCompareArrow;
    public UILabel weaponAttackHitCompareChangeLabel;
    public UILabel weaponRealityBulletCompareChangeLabel;
    public UILabel weaponWeightCompareChangeLabel;

    //技能
    public GameObject weaponSkill;
    public UILabel weaponSkillNameLabel;
    public UILabel weaponSkillContantLabel;

    //表格
    public UITable weaponAttackHitUITable;
    public UITable weaponRealityBulletUITable;
    public UITable weaponWeightUITable;
    /// <summary>
    /// Star sprites in display order. InitProperty shows the first i_MaxBreak of them and gives the
    /// filled sprite to the first i_EquipRnak of those, so the list length caps how many stars can
    /// ever appear.
    /// </summary>
    public List<UISprite> weaponStarList = new List<UISprite>();
    //************
    //Outfit
    //属性
    public UILabel outfitDefanseLabel;
    public UILabel outfitLifeLabel;
    public UILabel outfitWeightLabel;
    public UITexture outfitSkillTex;
    public UISprite outfitDefanseCompareArrow;
    public UISprite outfitLifeCompareArrow;
    public UISprite outfitWeightCompareArrow;
    public UILabel outfitDefanseCompareChangeLabel;
    public UILabel outfitLifeCompareChangeLabel;
    public UILabel outfitWeightCompareChangeLabel;

    //表格
    public UITable outfitDefanseUITable;
    public UITable outfitLifeCompareUITable;
    public UITable outfitWightCompareUITable;

    //技能
    public UILabel outfitSkillNameLabel;
    public UILabel outfitSkillContantLabel;
    public UILabel outfitNormalSkillContantLabel;

    //星星隐藏
    public List<UISprite> outfitStarList = new List<UISprite>();
    //***********

    //Addons*****
    public UILabel addonsLifeLabel;
    public UILabel addonsWeightLabel;
    public UITexture addonsSkillTex;
    public UISprite addonsLifeCompareArrow;
    public UISprite addonsWeightCompareArrow;
    public UILabel addonsLifeCompareChangeLabel;
    public UILabel addonsWeightCompareChangeLabel;

    //表格
    public UITable addonsLifeUITable;
    public UITable addonsWeightUITable;

    //技能
    public UILabel addonsSkillNameLabel;
    public UILabel addonsSkillContantLabel;

    //属性
    public GameObject addonsAtri;
    public UILabel addonsAtriNameLabel;
    public UILabel addonsAtriContantLabel;

    //星星隐藏
    public List<UISprite> addonsStarList = new List<UISprite>();
    //***********

    //拥有少女装备
    public UILabel girlName;
    public GameObject btnConsolidate;
    public UITable scrollViewTable;
    public UIScrollBar scrollViewsScrollBar;
    public UILabel equipContantLabel;
    public GameObject remouldInfo;
    public UILabel lbl_remouldLevel;
    public UISprite spr_remouldIcon;
    /// <summary>
    /// Baseline that every stat delta is measured against. SaveNowEquipItem sets it directly.
    /// InitProperty overwrites it with the shown item when it is null, has ID 0, or has the same ID
    /// prefix as the shown item.
    /// </summary>
    EquipSettingModule.EquipSettingItem SaveIsEquipItem;

    //装备对比图标
    string compareUpSpriteName = "icon_arrow_green_up";
    /// <summary>
    /// All stats share these two arrows. For attack, ammo, defense and life a positive delta gets
    /// the up arrow, while weight rows use the two the other way round.
    /// </summary>
    string compareDownSpriteName = "icon_arrow_red_down";

    /// <summary>
    /// Blanks the main stat labels so no leftover text shows before InitProperty first fills them.
    /// The weight labels and the compare-change labels are not cleared here.
    /// </summary>
    void Awake()
    {
        weaponAttackHitLabel.text = string.Empty;
        weaponFiringRateLabel.text = string.Empty;
        weaponRealityBulletLabel.text = string.Empty;

        outfitDefanseLabel.text = string.Empty;
        outfitLifeLabel.text = string.Empty;

        addonsLifeLabel.text = string.Empty;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="pEquipSettingItem"></param>
    public void InitProperty(EquipSettingModule.EquipSettingItem pEquipSettingItem)
    {
        // Stored before any branching, so GetEquipId reports this item even when its ID is 0 and
        // every panel ends up hidden.
        equipItemId = pEquipSettingItem.i_ItemId;
        //少女装备ID长度
        int equipIDLength = equipItemId.ToString().Length;
        //得到当前显示装备的ID不包含颜色
        string inspectID = pEquipSettingItem.i_ItemId.ToString().Substring(0, Mathf.Max(0, equipIDLength - 2));

        // With a shown ID of 100203, equipIDLength is 6 and inspectID is "1002". A baseline of
        // 100201 cut to the same four characters also gives "1002", so the two count as a match.
        // IDs of one or two digits give an empty prefix because of the Mathf.Max guard.
        string isWearID = string.Empty;
        // The baseline ID is cut to the shown ID's length minus two, not its own, so both prefixes
        // cover the same number of leading digits.
        if (SaveIsEquipItem != null && SaveIsEquipItem.i_ItemId != 0)
        {
            //得到当前穿戴装备的ID不包含颜色
            isWearID = SaveIsEquipItem.i_ItemId.ToString().Substring(0, Mathf.Max(0, equipIDLength - 2));
        }
        else
        {
            // Making the prefixes equal here means the check below adopts the shown item as the
            // baseline whenever no usable one exists.
            isWearID = inspectID;
        }

        //判断是否穿戴
        if (equipItemId != 0 && inspectID == isWearID)
        {
            // After this assignment every delta below compares the item with itself and is 0, so
            // every arrow stays hidden. It also means SaveIsEquipItem is non-null whenever the
            // nonzero-ID branch runs, which the unguarded baseline reads below rely on.
            SaveIsEquipItem = pEquipSettingItem;
        }

        //显示控制 无装备ID会为0
        if (pEquipSettingItem.i_ItemId != 0)
        {
            //武器
            if (pEquipSettingItem.type_EquipType == RalriBex.ArmorGirl.Protocol.ProtoGirlEquipPosition.Weapon1
                || pEquipSettingItem.type_EquipType == RalriBex.ArmorGirl.Protocol.ProtoGirlEquipPosition.Weapon2)
            {
                // The three slot checks are separate ifs on the same enum value, so at most one
                // panel block runs. A slot type other than Weapon1, Weapon2, Outfit or Addons
                // leaves the panels as the previous call set them, while the description tail
                // still runs.
                weaponInfo.gameObject.SetActive(true);
                outfitInfo.gameObject.SetActive(false);
                addonsInfo.gameObject.SetActive(false);

                girlName.gameObject.SetActive(true);

                //改造等级
                var weaponData = ioo.fileDataManager.GetSystemData((int)Module.ModuleBeenData.Weapon, pEquipSettingItem.i_ItemId) as WeaponData;
                // The WeaponData cast result is read with no null check, so the lookup has to
                // return that type for this ID. The remould row is shown only when splusSign is
                // positive, with the localized label followed by remouldLevel.
                if (weaponData.splusSign > 0)
                {
                    NGUITools.SetActive(remouldInfo, true);
                    lbl_remouldLevel.text = GameTools.ToLanguage("改造等级") + ": " + weaponData.remouldLevel;
                    spr_remouldIcon.spriteName = weaponData.remouldIcon;
                }
                else
                {
                    NGUITools.SetActive(remouldInfo, false);
                }

                //攻击精准
                int attackHitAdd = CompareMethod(SaveIsEquipItem.i_WeaponAttackHit.ToString(), pEquipSettingItem.i_ItemAttackHit);
                // Delta is shown value minus baseline value. Baseline attack 120 with a shown 150
                // gives 30, a green up arrow and the text "30". A shown 100 gives -20, which
                // appears as a red down arrow with "20" after Mathf.Abs.
                weaponAttackHitLabel.text = pEquipSettingItem.i_ItemAttackHit.ToString();
                // A zero delta hides the arrow and blanks the change text, so an equal value or a
                // self-compare shows no indicator.
                if (attackHitAdd == 0)
                {
                    weaponAttackHitCompareArrow.gameObject.SetActive(false);
                    weaponAttackHitCompareChangeLabel.text = string.Empty;
                }
                else
                {
                    weaponAttackHitCompareArrow.gameObject.SetActive(true);
                    if (attackHitAdd > 0)
                    {
                        weaponAttackHitCompareArrow.spriteName = compareUpSpriteName;
                        weaponAttackHitCompareChangeLabel.text = attackHitAdd.ToString();
                        weaponAttackHitCompareChangeLabel.color = Color.green;
                    }
                    else
                    {
                        weaponAttackHitCompareArrow.spriteName = compareDownSpriteName;
                        weaponAttackHitCompareChangeLabel.text = Mathf.Abs(attackHitAdd).ToString();
                        weaponAttackHitCompareChangeLabel.color = Color.red;
                    }
                }
                // Resizes the arrow to its newly chosen sprite before the table repositions, so
                // the row is laid out around the arrow's current size.
                weaponAttackHitCompareArrow.MakePixelPerfect();
                weaponAttackHitUITable.Reposition();

                //射速
                string firingRateStr = pEquipSettingItem.i_WeaponFiringRate.ToString("0.00");
                // Firing rate gets no comparison. The "0.00" format always gives two decimals, so
                // 2.5 shows as "2.50/s".
                weaponFiringRateLabel.text = firingRateStr + "/s";

                //带弹量
                int realityBulletAdd = CompareMethod(SaveIsEquipItem.i_WeaponRealityBullet.ToString(), pEquipSettingItem.i_WeaponRealityBullet);
                // Ammo follows the same sign-to-arrow rule as attack, with higher values shown
                // green and up.
                weaponRealityBulletLabel.text = pEquipSettingItem.i_WeaponRealityBullet.ToString();
                if (realityBulletAdd == 0)
                {
                    weaponRealityBulletCompareArrow.gameObject.SetActive(false);
                    weaponRealityBulletCompareChangeLabel.text = string.Empty;
                }
                else
                {
                    weaponRealityBulletCompareArrow.gameObject.SetActive(true);
                    if (realityBulletAdd > 0)
                    {
                        weaponRealityBulletCompareArrow.spriteName = compareUpSpriteName;
                        weaponRealityBulletCompareChangeLabel.text = realityBulletAdd.ToString();
                        weaponRealityBulletCompareChangeLabel.color = Color.green;
                    }
                    else
                    {
                        weaponRealityBulletCompareArrow.spriteName = compareDownSpriteName;
                        weaponRealityBulletCompareChangeLabel.text = Mathf.Abs(realityBulletAdd).ToString();
                        weaponRealityBulletCompareChangeLabel.color = Color.red;
                    }
                }

                //判断技能
                if (string.IsNullOrEmpty(pEquipSettingItem.s_WeaponSkillName))
                {
                    weaponSkill.SetActive(false);
                }
                else
                {
                    weaponSkill.SetActive(true);
                }

                //技能名字
                weaponSkillNameLabel.text = pEquipSettingItem.s_WeaponSkillName;
                //技能内容
                weaponSkillContantLabel.text = pEquipSettingItem.s_WeaponSkillContant;

                //装备名字
                weaponInfoNameLabel.text = pEquipSettingItem.s_ItemName;

                // The ammo arrow is sized and its table repositioned only after the skill and name
                // text has been written.
                weaponRealityBulletCompareArrow.MakePixelPerfect();
                weaponRealityBulletUITable.Reposition();

                //重量
                int weightAdd = 0;
                // Weapon1 and Weapon2 keep separate weight counts in girlsEquipWeight, and the
                // baseline is read from the same slot's field as the shown item.
                if (pEquipSettingItem.type_EquipType == RalriBex.ArmorGirl.Protocol.ProtoGirlEquipPosition.Weapon1)
                {
                    weightAdd = CompareMethod(SaveIsEquipItem.girlsEquipWeight.i_Weapon1WeightCount.ToString(), pEquipSettingItem.girlsEquipWeight.i_Weapon1WeightCount);
                    weaponWeightLabel.text = pEquipSettingItem.girlsEquipWeight.i_Weapon1WeightCount.ToString();
                }
                else
                {
                    weightAdd = CompareMethod(SaveIsEquipItem.girlsEquipWeight.i_Weapon2WeightCount.ToString(), pEquipSettingItem.girlsEquipWeight.i_Weapon2WeightCount);
                    weaponWeightLabel.text = pEquipSettingItem.girlsEquipWeight.i_Weapon2WeightCount.ToString();
                }
                if (weightAdd == 0)
                {
                    weaponWeiponWeightCompareArrow.gameObject.SetActive(false);
                    weaponWeightCompareChangeLabel.text = string.Empty;
                }
                else
                {
                    weaponWeiponWeightCompareArrow.gameObject.SetActive(true);
                    // Weight is scored the other way round. A baseline of 8 with a shown 11 gives
                    // +3, a red down arrow and "3"; a lighter item gets the green up arrow.
                    if (weightAdd > 0)
                    {
                        weaponWeiponWeightCompareArrow.spriteName = compareDownSpriteName;
                        weaponWeightCompareChangeLabel.text = weightAdd.ToString();
                        weaponWeightCompareChangeLabel.color = Color.red;
                    }
                    else
                    {
                        weaponWeiponWeightCompareArrow.spriteName = compareUpSpriteName;
                        weaponWeightCompareChangeLabel.text = Mathf.Abs(weightAdd).ToString();
                        weaponWeightCompareChangeLabel.color = Color.green;
                    }
                }
                weaponWeiponWeightCompareArrow.MakePixelPerfect();

                //星星显示
                List<UISprite> tempSpriteList = new List<UISprite>();
                tempSpriteList.Clear();
                // First pass: stars with an index below i_MaxBreak are shown and collected, the
                // rest are hidden. With 6 stars, i_MaxBreak 5 and i_EquipRnak 3, stars 0 to 4 stay
                // visible and star 5 is hidden.
                for (int i = 0; i < weaponStarList.Count; i++)
                {
                    if (i < pEquipSettingItem.i_MaxBreak)
                    {
                        weaponStarList[i].gameObject.SetActive(true);
                        tempSpriteList.Add(weaponStarList[i]);
                    }
                    else
                    {
                        weaponStarList[i].gameObject.SetActive(false);
                    }
                }
                // Second pass over the visible stars only: the first i_EquipRnak get
                // bg_equip_setting_star and the rest get bg_equip_setting_hide_star. In the
                // example, stars 0 to 2 are filled and stars 3 and 4 use the hide sprite. A rank
                // above i_MaxBreak simply fills every visible star.
                for (int i = 0; i < tempSpriteList.Count; i++)
                {
                    tempSpriteList[i].gameObject.SetActive(true);
                    if (i < pEquipSettingItem.i_EquipRnak)
                    {
                        tempSpriteList[i].spriteName = "bg_equip_setting_star";
                    }
                    else
                    {
                        tempSpriteList[i].spriteName = "bg_equip_setting_hide_star";
                    }
                }
            }

            //防具
            if (pEquipSettingItem.type_EquipType == RalriBex.ArmorGirl.Protocol.ProtoGirlEquipPosition.Outfit)
            {
                // Armor block, following the weapon pattern with defense, weight and life rows.
                // Here the remould data is looked up as OutfitData.
                weaponInfo.gameObject.SetActive(false);
                outfitInfo.gameObject.SetActive(true);
                addonsInfo.gameObject.SetActive(false);

                girlName.gameObject.SetActive(true);

                //改造等级
                var outfitData = ioo.fileDataManager.GetSystemData((int)Module.ModuleBeenData.Outfit, pEquipSettingItem.i_ItemId) as OutfitData;
                // As in the weapon block, the cast result is read without a null check before
                // splusSign decides whether the remould row shows.
                if (outfitData.splusSign > 0)
                {
                    NGUITools.SetActive(remouldInfo, true);
                    lbl_remouldLevel.text = GameTools.ToLanguage("改造等级") + ": " + outfitData.remouldLevel;
                    spr_remouldIcon.spriteName = outfitData.remouldIcon;
                }
                else
                {
                    NGUITools.SetActive(remouldInfo, false);
                }

                //防御力
                int defanseAdd = CompareMethod(SaveIsEquipItem.i_OutfitDefense.ToString(), pEquipSettingItem.i_OutfitDefense);
                outfitDefanseLabel.text = pEquipSettingItem.i_OutfitDefense.ToString();
                if (defanseAdd == 0)
                {
                    outfitDefanseCompareArrow.gameObject.SetActive(false);
                    outfitDefanseCompareChangeLabel.text = string.Empty;
                }
                else
                {
                    outfitDefanseCompareArrow.gameObject.SetActive(true);
                    if (defanseAdd > 0)
                    {
                        outfitDefanseCompareArrow.spriteName = compareUpSpriteName;
                        outfitDefanseCompareChangeLabel.text = defanseAdd.ToString();
                        outfitDefanseCompareChangeLabel.color = Color.green;
                    }
                    else
                    {
                        outfitDefanseCompareArrow.spriteName = compareDownSpriteName;
                        outfitDefanseCompareChangeLabel.text = Mathf.Abs(defanseAdd).ToString();
                        outfitDefanseCompareChangeLabel.color = Color.red;
                    }
                }
                outfitDefanseCompareArrow.MakePixelPerfect();
                outfitDefanseUITable.Reposition();

                //重量
                int outfitWeightAdd = CompareMethod(SaveIsEquipItem.girlsEquipWeight.i_OutfitWeightCount.ToString(), pEquipSettingItem.girlsEquipWeight.i_OutfitWeightCount);
                outfitWeightLabel.text = pEquipSettingItem.girlsEquipWeight.i_OutfitWeightCount.ToString();
                // As with weapon weight, a positive weight delta here is marked red with the down
                // arrow.
                if (outfitWeightAdd == 0)
                {
                    outfitWeightCompareArrow.gameObject.SetActive(false);
                    outfitWeightCompareChangeLabel.text = string.Empty;
                }
                else
                {
                    outfitWeightCompareArrow.gameObject.SetActive(true);
                    if (outfitWeightAdd > 0)
                    {
                        outfitWeightCompareArrow.spriteName = compareDownSpriteName;
                        outfitWeightCompareChangeLabel.text =  outfitWeightAdd.ToString();
                        outfitWeightCompareChangeLabel.color = Color.red;
                    }
                    else
                    {
                        outfitWeightCompareArrow.spriteName = compareUpSpriteName;
                        outfitWeightCompareChangeLabel.text =  Mathf.Abs(outfitWeightAdd).ToString();
                        outfitWeightCompareChangeLabel.color = Color.green;
                    }
                }
                outfitWeightCompareArrow.MakePixelPerfect();

                //生命
                int lifeAdd = CompareMethod(SaveIsEquipItem.i_OutfitLife.ToString(), pEquipSettingItem.i_OutfitLife);
                // Life uses the normal direction, with more life shown green and up.
                outfitLifeLabel.text = pEquipSettingItem.i_OutfitLife.ToString();
                if (lifeAdd == 0)
                {
                    outfitLifeCompareArrow.gameObject.SetActive(false);
                    outfitLifeCompareChangeLabel.text = string.Empty;
                }
                else
                {
                    outfitLifeCompareArrow.gameObject.SetActive(true);
                    if (lifeAdd > 0)
                    {
                        outfitLifeCompareArrow.spriteName = compareUpSpriteName;
                        outfitLifeCompareChangeLabel.text = lifeAdd.ToString();
                        outfitLifeCompareChangeLabel.color = Color.green;
                    }
                    else
                    {
                        outfitLifeCompareArrow.spriteName = compareDownSpriteName;
                        outfitLifeCompareChangeLabel.text = Mathf.Abs(lifeAdd).ToString();
                        outfitLifeCompareChangeLabel.color = Color.red;
                    }
                }

                //技能名字
                outfitSkillNameLabel.text = pEquipSettingItem.s_OutfitSkillName;
                //技能内容
                outfitSkillContantLabel.text = pEquipSettingItem.s_OutfitSkillContant;

                //装备名字
                outfitInfoNameLabel.text = pEquipSettingItem.s_ItemName;

                // Only the life table is repositioned at this point; the defense table was already
                // repositioned right after its own row.
                outfitLifeCompareArrow.MakePixelPerfect();
                outfitLifeCompareUITable.Reposition();
                //得到装备Tips
                outfitNormalSkillContantLabel.text = pEquipSettingItem.s_OutfitNormalSkillContant;
                //技能图标
                if (pEquipSettingItem.s_OutfitSkill != string.Empty)
                {
                    // The icon row is hidden only when s_OutfitSkill equals the empty string. Any
                    // other value is passed to SetUITexture with 0f as the last argument.
                    outfitSkill.SetActive(true);
                    SetUITexture(outfitSkillTex, pEquipSettingItem.s_OutfitSkill, 0f);
                }
                else
                {
                    outfitSkill.SetActive(false);
                }


                //星星显示
                List<UISprite> tempSpriteList = new List<UISprite>();
                tempSpriteList.Clear();
                // Same two-pass star layout as the weapon block, driven by outfitStarList.
                for (int i = 0; i < outfitStarList.Count; i++)
                {
                    if (i < pEquipSettingItem.i_MaxBreak)
                    {
                        outfitStarList[i].gameObject.SetActive(true);
                        tempSpriteList.Add(outfitStarList[i]);
                    }
                    else
                    {
                        outfitStarList[i].gameObject.SetActive(false);
                    }
                }
                for (int i = 0; i < tempSpriteList.Count; i++)
                {
                    tempSpriteList[i].gameObject.SetActive(true);
                    if (i < pEquipSettingItem.i_EquipRnak)
                    {
                        tempSpriteList[i].spriteName = "bg_equip_setting_star";
                    }
                    else
                    {
                        tempSpriteList[i].spriteName = "bg_equip_setting_hide_star";
                    }
                }
            }

            //附件
            if (pEquipSettingItem.type_EquipType == RalriBex.ArmorGirl.Protocol.ProtoGirlEquipPosition.Addons)
            {
                // Addons show only life and weight comparisons, plus an attribute row that appears
                // when s_AddonsAtriName is non-empty. The remould row reads AddonsData.
                weaponInfo.gameObject.SetActive(false);
                outfitInfo.gameObject.SetActive(false);
                addonsInfo.gameObject.SetActive(true);

                girlName.gameObject.SetActive(true);

                //改造等级
                var addonsData = ioo.fileDataManager.GetSystemData((int)Module.ModuleBeenData.Addons, pEquipSettingItem.i_ItemId) as AddonsData;
                // As in the other blocks, the cast result is read without a null check.
                if (addonsData.splusSign > 0)
                {
                    NGUITools.SetActive(remouldInfo, true);
                    lbl_remouldLevel.text = GameTools.ToLanguage("改造等级") + ": " + addonsData.remouldLevel;
                    spr_remouldIcon.spriteName = addonsData.remouldIcon;
                }
                else
                {
                    NGUITools.SetActive(remouldInfo, false);
                }

                //生命
                int lifeAdd = CompareMethod(SaveIsEquipItem.i_AddonsLife.ToString(), pEquipSettingItem.i_AddonsLife);
                // Life delta works as in armor, with a positive value shown green and up.
                addonsLifeLabel.text = pEquipSettingItem.i_AddonsLife.ToString();
                if (lifeAdd == 0)
                {
                    addonsLifeCompareArrow.gameObject.SetActive(false);
                    addonsLifeCompareChangeLabel.text = string.Empty;
                }
                else
                {
                    addonsLifeCompareArrow.gameObject.SetActive(true);
                    if (lifeAdd > 0)
                    {
                        addonsLifeCompareArrow.spriteName = compareUpSpriteName;
                        addonsLifeCompareChangeLabel.text = lifeAdd.ToString();
                        addonsLifeCompareChangeLabel.color = Color.green;
                    }
                    else
                    {
                        addonsLifeCompareArrow.spriteName = compareDownSpriteName;
                        addonsLifeCompareChangeLabel.text = Mathf.Abs(lifeAdd).ToString();
                        addonsLifeCompareChangeLabel.color = Color.red;
                    }
                }

                //重量
                int weightAdd = CompareMethod(SaveIsEquipItem.girlsEquipWeight.i_AddonsWeightCount.ToString(), pEquipSettingItem.girlsEquipWeight.i_AddonsWeightCount);
                addonsWeightLabel.text = pEquipSettingItem.girlsEquipWeight.i_AddonsWeightCount.ToString();
                if (weightAdd == 0)
                {
                    addonsWeightCompareArrow.gameObject.SetActive(false);
                    addonsWeightCompareChangeLabel.text = string.Empty;
                }
                else
                {
                    addonsWeightCompareArrow.gameObject.SetActive(true);
                    // Addon weight also inverts the arrow, so a heavier item is marked red and
                    // down.
                    if (weightAdd > 0)
                    {
                        addonsWeightCompareArrow.spriteName = compareDownSpriteName;
                        addonsWeightCompareChangeLabel.text = weightAdd.ToString();
                        addonsWeightCompareChangeLabel.color = Color.red;
                    }
                    else
                    {
                        addonsWeightCompareArrow.spriteName = compareUpSpriteName;
                        addonsWeightCompareChangeLabel.text =  Mathf.Abs(weightAdd).ToString();
                        addonsWeightCompareChangeLabel.color = Color.green;
                    }
                }

                //技能名字
                addonsSkillNameLabel.text = pEquipSettingItem.s_AddonsSkillName;
                //技能内容
                addonsSkillContantLabel.text = pEquipSettingItem.s_AddonsSkillContant;

                //判断属性
                if (string.IsNullOrEmpty(pEquipSettingItem.s_AddonsAtriName))
                {
                    addonsAtri.SetActive(false);
                }
                else
                {
                    // The attribute name and content labels are written whether or not the row is
                    // visible, so hidden rows still hold the current item's text.
                    addonsAtri.SetActive(true);
                }

                //属性名字 
                addonsAtriNameLabel.text = pEquipSettingItem.s_AddonsAtriName;
                //属性内容
                addonsAtriContantLabel.text = pEquipSettingItem.s_AddonsAtriContant;

                //装备名字
                addonsInfoNameLabel.text = pEquipSettingItem.s_ItemName;

                // Both arrows are resized together after all the addon text is written, then the
                // life table is repositioned.
                addonsLifeCompareArrow.MakePixelPerfect();
                addonsWeightCompareArrow.MakePixelPerfect();
                addonsLifeUITable.Reposition();
                //技能图标
                if (pEquipSettingItem.s_AddonsSkill != string.Empty)
                {
                    // Same empty-string rule as the armor skill icon.
                    addonsSkill.SetActive(true);
                    SetUITexture(addonsSkillTex, pEquipSettingItem.s_AddonsSkill, 0f);
                }
                else
                {
                    addonsSkill.SetActive(false);
                }

                //星星显示
                List<UISprite> tempSpriteList = new List<UISprite>();
                tempSpriteList.Clear();
                // Same two-pass star layout, driven by addonsStarList.
                for (int i = 0; i < addonsStarList.Count; i++)
                {
                    if (i < pEquipSettingItem.i_MaxBreak)
                    {
                        addonsStarList[i].gameObject.SetActive(true);
                        tempSpriteList.Add(addonsStarList[i]);
                    }
                    else
                    {
                        addonsStarList[i].gameObject.SetActive(false);
                    }
                }
                for (int i = 0; i < tempSpriteList.Count; i++)
                {
                    tempSpriteList[i].gameObject.SetActive(true);
                    if (i < pEquipSettingItem.i_EquipRnak)
                    {
                        tempSpriteList[i].spriteName = "bg_equip_setting_star";
                    }
                    else
                    {
                        tempSpriteList[i].spriteName = "bg_equip_setting_hide_star";
                    }
                }
            }
        }
        else
        {
            // An ID of 0 marks an empty slot. All three panels, the name and the remould row are
            // hidden, but the description below is still written from the item.
            weaponInfo.gameObject.SetActive(false);
            outfitInfo.gameObject.SetActive(false);
            addonsInfo.gameObject.SetActive(false);

            girlName.gameObject.SetActive(false);
            NGUITools.SetActive(remouldInfo, false);
        }

        // Runs on every call, empty slot or not, so the shared description matches the latest
        // item.
        equipContantLabel.text = pEquipSettingItem.s_EquipCantant;
        // Refreshes the label's collider so its bounds fit the new text before the table lays out
        // the scroll content.
        NGUITools.UpdateWidgetCollider(equipContantLabel.gameObject);
        scrollViewTable.Reposition();
        // Resets the scroll bar to 0 so each new item starts at the scroll origin rather than
        // where the previous one was left.
        scrollViewsScrollBar.value = 0f;
    }

    /// <summary>
    /// 保存当前装备类型装备的ID
    /// </summary>
    /// <param name="pEquipSettingItem"></param>
    public void SaveNowEquipItem(EquipSettingModule.EquipSettingItem pEquipSettingItem)
    {
        // Sets the baseline with no checks. Calling this before InitProperty makes the shown item
        // compare against it rather than adopting itself. InitProperty can still replace the
        // baseline when it is null, has ID 0, or shares the shown ID's prefix.
        SaveIsEquipItem = pEquipSettingItem;
    }

    /// <summary>
    /// 数值对比方法
    /// </summary>
    /// <param name="s_ForwardText"></param>
    /// <param name="i_NowText"></param>
    /// <returns></returns>
    int CompareMethod(string s_ForwardText, int i_NowText)
    {
        // Returns the shown value minus the parsed baseline. An empty baseline string yields 0,
        // meaning no arrow. Callers in this file pass int.ToString(), which is never empty, so for
        // them the parse always runs.
        int tempInt = 0;
        if (s_ForwardText == string.Empty)
        {
            return 0;
        }
        // int.Parse throws on text that is not a plain integer, so any non-empty input must be
        // numeric.
        tempInt = int.Parse(s_ForwardText);
        // The equality branch returns the same 0 the subtraction would give. Otherwise the result
        // is current minus baseline, for example "40" with 25 gives -15.
        if (tempInt == i_NowText)
        {
            return 0;
        }
        else
        {
            return i_NowText - tempInt;
        }
    }

    /// <summary>
    /// Float version with the same rules: empty text gives 0, otherwise it returns current minus
    /// parsed baseline, so "1.5" with 2.0f gives 0.5. float.Parse reads the text with the current
    /// culture's number format.
    /// </summary>
    float CompareMethod(string s_ForwardText, float f_NowText)
    {
        float tempFloat = 0;
        if (s_ForwardText == string.Empty)
        {
            return 0;
        }
        tempFloat = float.Parse(s_ForwardText);
        if (tempFloat == f_NowText)
        {
            return 0;
        }
        else
        {
            return f_NowText - tempFloat;
        }
    }

    /// <summary>
    /// 得到装备ID
    /// </summary>
    /// <returns></returns>
    public int GetEquipId()
    {
        // Returns the ID from the most recent InitProperty call, or 0 before any call.
        return equipItemId;
    }
}
