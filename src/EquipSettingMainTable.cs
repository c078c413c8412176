/*
 * Fills the equipment summary table: four equipment texture slots, the four per-slot items, and up
 * to two skill panels. InitEquipItem shows or hides each texture by whether its path is empty.
 * InitEquipListItem passes each of entries 0 to 3 to its table item and collects at most one skill
 * per entry, an addons skill before an outfit skill. It then hands the count and texts to
 * InitEquipSkill, which decides which skill panels are visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipSettingMainTable: BaseMono {
	
	public UITexture tableFirstWeapon;
	public UITexture tableSecondWeapon;
	public UITexture tableGirlDefanse;
	public UITexture tableGirlPendantWeapon;
	public GameObject FirstSkill;
	public GameObject SecondSkill;
	public UITexture tableFirstSkill;
	public UITexture tableSecondSkill;
	
	public List<EquipTypeItem> tableItem;
	
	public UILabel l_SkillFirstNameLabel;		// 技能一名称UI
	public UILabel l_SkillFirstContantLabel;	// 技能一描述UI
	public UILabel l_SkillSecondNameLabel;		// 技能二名称UI
	public UILabel l_SkillSecondContantLabel;	// 技能二描述UI
	
	// 初始化EquipItem
	public void InitEquipItem(string s_GirlWeapon1, string s_GirlWeapon2, string s_GirlOutfit, string s_GirlAddons) {
		// An empty path hides that slot. Otherwise the texture is loaded and MakePixelPerfect
		// resizes the widget to the texture's own size.
		if(s_GirlWeapon1 == string.Empty){
			tableFirstWeapon.gameObject.SetActive(false);
		}else{
			tableFirstWeapon.gameObject.SetActive(true);
			SetUITexture(tableFirstWeapon, s_GirlWeapon1, 1f);
			tableFirstWeapon.MakePixelPerfect();
		}
		if(s_GirlWeapon2 == string.Empty){
			tableSecondWeapon.gameObject.SetActive(false);
		}else{
			tableSecondWeapon.gameObject.SetActive(true);
			SetUITexture(tableSecondWeapon, s_GirlWeapon2, 1f);
			tableSecondWeapon.MakePixelPerfect();
		}
		if(s_GirlOutfit == string.Empty){
			tableGirlDefanse.gameObject.SetActive(false);
		}else{
			tableGirlDefanse.gameObject.SetActive(true);
			SetUITexture(tableGirlDefanse, s_GirlOutfit, 1f);
			tableGirlDefanse.MakePixelPerfect();
		}
		if(s_GirlAddons == string.Empty){
			tableGirlPendantWeapon.gameObject.SetActive(false);
		}else{
			tableGirlPendantWeapon.gameObject.SetActive(true);
			SetUITexture(tableGirlPendantWeapon, s_GirlAddons, 1f);
			tableGirlPendantWeapon.MakePixelPerfect();
		}
	}
	
	// 设置装备技能显示
	// iSkillCount : 表示要显示的技能个数
	// s_SkillFirst : 第一条技能的icon名称
	// s_SkillSecond : 第二条技能的icon名称
	// s_SkillName : 技能名称
	// s_SkillContant : 技能描述
	public void InitEquipListItem(Dictionary<int, EquipSettingModule.EquipSettingItem> equipSettingItemList) {
		// Keys missing from the dictionary leave that table item untouched. An entry with an
		// addons skill fills the first skill slot and skips its outfit skill, while an outfit-only
		// entry fills the second. Later entries overwrite earlier ones in the same slot. Example:
		// an addons skill on entry 0 and an outfit skill on entry 2 give a count of 2, with the
		// first slot from 0 and the second from 2.
		int iSkillCount = 0;
		string s_SkillFirst = string.Empty;
		string s_SkillSecond = string.Empty;
		string s_SkillFirstName = string.Empty;
		string s_SkillSecondName = string.Empty;
		string s_SkillFirstContant = string.Empty;
		string s_SkillSecondContant = string.Empty;
		for (int _item = 0; _item < 4; _item++) {
			if (equipSettingItemList.ContainsKey(_item)) {
				tableItem[_item].InitItem(equipSettingItemList[_item]);
				if (equipSettingItemList[_item].s_AddonsSkillName != string.Empty) {
					s_SkillFirst = equipSettingItemList[_item].s_AddonsSkill;
					s_SkillFirstName = equipSettingItemList[_item].s_AddonsSkillName;
					s_SkillFirstContant = equipSettingItemList[_item].s_AddonsSkillContant;
					++iSkillCount;
				} else if (equipSettingItemList[_item].s_OutfitSkillName != string.Empty) {
					s_SkillSecond = equipSettingItemList[_item].s_OutfitSkill;
					s_SkillSecondName = equipSettingItemList[_item].s_OutfitSkillName;
					s_SkillSecondContant = equipSettingItemList[_item].s_OutfitSkillContant;
					++iSkillCount;
				}
			}
		}
		InitEquipSkill(iSkillCount, s_SkillFirst, s_SkillSecond, s_SkillFirstName, s_SkillFirstContant, s_SkillSecondName, s_SkillSecondContant);
	}
		
	// 设置装备的SKILL
	private void InitEquipSkill(int iSkillCount, string s_SkillFirst, string s_SkillSecond, string s_SkillFirstName, string s_SkillFirstContant, string s_SkillSecondName, string s_SkillSecondContant) {
		// The labels are always written first, so with no skills they end up holding empty
		// strings. A count above 2 matches none of the branches below, so panel visibility stays
		// as it was.
		l_SkillFirstNameLabel.text = s_SkillFirstName;
		l_SkillFirstContantLabel.text = s_SkillFirstContant;
		
		l_SkillSecondNameLabel.text = s_SkillSecondName;
		l_SkillSecondContantLabel.text = s_SkillSecondContant;
		
		if (iSkillCount == 0) {
			FirstSkill.SetActive(false);
			SecondSkill.SetActive(false);
		}
		// With one skill only the first panel shows, so a lone outfit skill is shown in that
		// first panel.
		if (iSkillCount == 1) {
			FirstSkill.SetActive(true);
			SecondSkill.SetActive(false);
			
			if (s_SkillFirstName == string.Empty) {
				l_SkillFirstNameLabel.text = s_SkillSecondName;
				l_SkillFirstContantLabel.text = s_SkillSecondContant;
				s_SkillFirst = s_SkillSecond;
			}
			SetUITexture(tableFirstSkill, s_SkillFirst, 0f);
		}
		// Both panels take their own icon. If both skills came from addons, the second slot's icon
		// and texts remain empty strings.
		if (iSkillCount == 2) {
			FirstSkill.SetActive(true);
			SecondSkill.SetActive(true);
			
			SetUITexture(tableFirstSkill, s_SkillFirst, 0f);
			SetUITexture(tableSecondSkill, s_SkillSecond, 0f);
		}
	}
}
