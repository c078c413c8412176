/*
 * Fills one equipment list entry from an EquipSettingModule.EquipSettingItem: stat rows chosen by
 * equipment slot, the weight count for that slot, enhance level, name, a grade frame, the icon and
 * a row of break stars. InitItem stores the item it was given, and GetItemData hands that item
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class EquipTypeItem : BaseMono{
	
	public GameObject AttackHit;
	public GameObject Defense;
	public GameObject Hp;
	public GameObject AllInfo;

	public UITexture tex_EquipIcon;
	public UILabel l_AttackLabel;
	public UILabel l_NameLabel;
	public UISprite s_LevelSprite;
	public UISprite s_SelectBackground;
	public UILabel l_DefenseLabel;
	public UILabel l_HpLabel;
	public UILabel l_MaxLevelLabel;
	public UILabel l_WeightLabel;
	public UITable weightTable;

	public TweenRotation t_TweenRotation;

	public List<UISprite> starList = new List<UISprite>();
	private List<UISprite> showStarList = new List<UISprite>();
	
	private EquipSettingModule.EquipSettingItem pEquipSettingItem = new EquipSettingModule.EquipSettingItem();

	public void InitItem(EquipSettingModule.EquipSettingItem listItem)
	{
		// An item id of 0 hides the whole stat block; the level, name, grade and star parts below
		// are still written.
		if(listItem.i_ItemId != 0)
		{
			AllInfo.gameObject.SetActive(true);

			// Weapons show only attack, and the weight label reads the count that matches Weapon1
			// or Weapon2.
			if(listItem.type_EquipType == ProtoGirlEquipPosition.Weapon1 || listItem.type_EquipType == ProtoGirlEquipPosition.Weapon2)
			{
				AttackHit.SetActive(true);
				l_AttackLabel.text = listItem.i_ItemAttackHit.ToString();

				Defense.SetActive(false);
				Hp.SetActive(false);

				if(listItem.type_EquipType==ProtoGirlEquipPosition.Weapon1)
				{
					l_WeightLabel.text = listItem.girlsEquipWeight.i_Weapon1WeightCount.ToString();
				}
				else
				{
					l_WeightLabel.text = listItem.girlsEquipWeight.i_Weapon2WeightCount.ToString();
				}
			}

			// Outfit shows defense and life, and Addons shows only life; each reads its own weight
			// count.
			if(listItem.type_EquipType == ProtoGirlEquipPosition.Outfit)
			{
				AttackHit.SetActive(false);
				
				Defense.SetActive(true);
				l_DefenseLabel.text = listItem.i_OutfitDefense.ToString();
				
				Hp.SetActive(true);
				l_HpLabel.text = listItem.i_OutfitLife.ToString();

				l_WeightLabel.text = listItem.girlsEquipWeight.i_OutfitWeightCount.ToString();
			}

			if(listItem.type_EquipType == ProtoGirlEquipPosition.Addons)
			{
				AttackHit.SetActive(false);
				
				Defense.SetActive(false);
				
				Hp.SetActive(true);
				l_HpLabel.text = listItem.i_AddonsLife.ToString();

				l_WeightLabel.text = listItem.girlsEquipWeight.i_AddonsWeightCount.ToString();
			}
		}
		else
		{
			AllInfo.gameObject.SetActive(false);
		}

		l_MaxLevelLabel.gameObject.SetActive (true);
		l_MaxLevelLabel.text = listItem.i_EnhanceLevel+"/"+listItem.i_maxEnhanceLevel;

		// Runs after the rows above change visibility, so the table lays out only the rows that
		// are shown.
		weightTable.Reposition ();

		s_SelectBackground.gameObject.SetActive (false);
		
		pEquipSettingItem = listItem;
		// Written for every slot, including slots whose attack row is hidden.
		l_AttackLabel.text = listItem.i_ItemAttackHit.ToString ();
		l_NameLabel.text = listItem.s_ItemName;

		// Grades 1 to 5 map to the d, c, b, a and s frames, and i_ItemPlus 1 picks the variant
		// ending in 1; any other grade leaves the sprite as it was.
		if(listItem.i_ItemLevel==1){
			if(listItem.i_ItemPlus==1)
			{
				s_LevelSprite.spriteName = "bg_equip_level_d1";
			}
			else
			{
				s_LevelSprite.spriteName = "bg_equip_level_d";
			}
		}
		if(listItem.i_ItemLevel==2){
			if(listItem.i_ItemPlus==1)
			{
				s_LevelSprite.spriteName = "bg_equip_level_c1";
			}
			else
			{
				s_LevelSprite.spriteName = "bg_equip_level_c";
			}
		}
		if(listItem.i_ItemLevel==3){
			if(listItem.i_ItemPlus==1)
			{
				s_LevelSprite.spriteName = "bg_equip_level_b1";
			}
			else
			{
				s_LevelSprite.spriteName = "bg_equip_level_b";
			}
		}
		if(listItem.i_ItemLevel==4){
			if(listItem.i_ItemPlus==1)
			{
				s_LevelSprite.spriteName = "bg_equip_level_a1";
			}
			else
			{
				s_LevelSprite.spriteName = "bg_equip_level_a";
			}
		}
		if(listItem.i_ItemLevel==5){
			if(listItem.i_ItemPlus==1)
			{
				s_LevelSprite.spriteName = "bg_equip_level_s1";
			}
			else
			{
				s_LevelSprite.spriteName = "bg_equip_level_s";
			}
		}

		// An empty icon name hides the texture instead of loading one.
		if (listItem.s_ItemIconName != string.Empty) {
			tex_EquipIcon.gameObject.SetActive (true);
			SetUITexture(tex_EquipIcon, listItem.s_ItemIconName);
			tex_EquipIcon.MakePixelPerfect ();
		}else{
			tex_EquipIcon.gameObject.SetActive (false);
		}

		showStarList.Clear ();

		// Only the last i_MaxBreak stars are shown: with 5 stars and i_MaxBreak 3, indices 0 and 1
		// are hidden and 2 to 4 are shown; a value above the count shows all of them.
		for(int i = 0;i<starList.Count;i++)
		{
			if(i<(starList.Count-listItem.i_MaxBreak))
			{
				starList[i].gameObject.SetActive(false);
			}
			else
			{
				starList[i].gameObject.SetActive(true);
				showStarList.Add(starList[i]);
			}
		}
		
		// The first i_EquipRnak shown stars get the filled sprite and the rest get the hidden-star
		// sprite; with rank 2 in the example above, indices 2 and 3 are filled and 4 is not.
		for(int i = 0;i<showStarList.Count;i++)
		{
			showStarList[i].gameObject.SetActive(true);
			
			if(i<listItem.i_EquipRnak)
			{
				showStarList[i].spriteName = "bg_equip_setting_star";
			}
			else
			{
				showStarList[i].spriteName = "bg_equip_setting_hide_star";
			}
		}
	}

	public EquipSettingModule.EquipSettingItem GetItemData()
	{
		return pEquipSettingItem;
	}

}
