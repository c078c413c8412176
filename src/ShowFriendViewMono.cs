/*
 * Shows a read-only profile of one friend taken from FriendInfo.RRIENDINFO: name, rank, VIP, one
 * head icon per girl, and for the selected girl her stats, fight number, equipment slots, skills
 * and a model in a separate show scene. SetChannel must run before Start, because Start pulls
 * business objects and the level table through the channel and registers a listener on it. Start
 * wires the buttons and calls InitView, which builds the icons and selects the first one.
 * OnClickHeadIcon then fills every panel for that girl, using GetAttackDefenseHPCount for the
 * numbers. Closing destroys the object, and OnDestroy undoes Start's notifications, drops the
 * listener and re-shows friendPanel.
 */
using System;
using System.Collections.Generic;
using ArmyAnt;
using RalriBex.ArmorGirl.Protocol;
using Mono;
using UnityEngine;

public class ShowFriendViewMono : BaseMono
{
	/// <summary>
	/// Set only by SetChannel; most lookups, notifications and network calls in this class go
	/// through it.
	/// </summary>
	private CommandChannel channel;

	private GameObject showHeadGrid;

	private GameObject btn_tex_head;

	private GameObject Toggle;

	private GameObject Btn_equip1;

	private GameObject Btn_equip2;

	private GameObject Btn_equip3;

	private GameObject Btn_equip4;

	private GameObject Btm_BackToFightView;

	private GameObject btn_skill1;

	private GameObject btn_skill2;

	private UITexture tex_skillIcon1;

	private UITexture tex_skillIcon2;

	private UILabel lbl_skill1Desc;

	private UILabel lbl_skill2Desc;

	private GameObject equipList;

	private GameObject SkillGroup;

	private UILabel lbl_friendName;

	private UILabel lbl_friendRank;

	private UILabel lbl_vip;

	private UILabel lbl_girlName;

	private UILabel lbl_fightNum;

	private GameObject btn_detail;

	private GameObject friendPanel;

	private GameObject FightHitView;

	private GameObject btn_closeFightView;

	private GameObject GirlsInfo;

	private UILabel lbl_hpRight;

	private UILabel lbl_attackRight;

	private UILabel lbl_defanceRight;

	private UILabel lbl_levelLeft;

	private GameObject btn_interaction;

	private UISprite spr_interaction;

	private Dictionary<int, RolelevelData> rolelevelDatas;

	/// <summary>
	/// Snapshot taken in InitView; its core hp, attack and defence are added to whichever girl is
	/// selected, and its flags drive the interaction button.
	/// </summary>
	private ProtoUserFriend userFriend;

	/// <summary>
	/// The girl whose icon was clicked last; OnClickHeadIcon sets it before GetAttackDefenseHPCount
	/// and the equipment code read it.
	/// </summary>
	private ProtoUserGirl userGirl;

	private RoleInfoBusinessObject roleInfoBusiness;

	private FriendBusinessObject friendBusinessObject;

	/// <summary>
	/// Refilled on each selection with total attack, defence and hp plus the role-only roleattack,
	/// roledefence and rolehp.
	/// </summary>
	private Dictionary<string, int> girlAttribute;

	private int interactType;

	/// <summary>
	/// The first selection creates the show-scene model; later selections only swap its parts.
	/// </summary>
	private bool isFirstShowRole = true;

	private void Start()
	{
		btn_interaction = GetSelfChild("btn_interaction");
		spr_interaction = GetSelfChildComponent<UISprite>("spr_interaction");
		lbl_hpRight = GetSelfChildComponent<UILabel>("lbl_hpRight");
		lbl_attackRight = GetSelfChildComponent<UILabel>("lbl_attackRight");
		lbl_defanceRight = GetSelfChildComponent<UILabel>("lbl_defanceRight");
		lbl_levelLeft = GetSelfChildComponent<UILabel>("lbl_levelLeft");
		GirlsInfo = GetSelfChild("GirlsInfo");
		showHeadGrid = GetSelfChild("showHeadGrid");
		btn_tex_head = GetSelfChild("btn_tex_head");
		equipList = GetSelfChild("equipList");
		SkillGroup = GetSelfChild("SkillGroup");
		Toggle = GetSelfChild("Toggle");
		Btn_equip1 = GetSelfChild("Btn_equip1");
		Btn_equip2 = GetSelfChild("Btn_equip2");
		Btn_equip3 = GetSelfChild("Btn_equip3");
		Btn_equip4 = GetSelfChild("Btn_equip4");
		Btm_BackToFightView = GetSelfChild("Btm_BackToFightView");
		btn_skill1 = GetSelfChild("btn_skill1");
		btn_skill2 = GetSelfChild("btn_skill2");
		lbl_girlName = GetSelfChildComponent<UILabel>("lbl_girlName");
		tex_skillIcon1 = GetSelfChildComponent<UITexture>("tex_skillIcon1");
		tex_skillIcon2 = GetSelfChildComponent<UITexture>("tex_skillIcon2");
		lbl_skill1Desc = GetSelfChildComponent<UILabel>("lbl_skill1Desc");
		lbl_skill2Desc = GetSelfChildComponent<UILabel>("lbl_skill2Desc");
		lbl_friendName = GetSelfChildComponent<UILabel>("lbl_friendName");
		lbl_friendRank = GetSelfChildComponent<UILabel>("lbl_friendRank");
		lbl_fightNum = GetSelfChildComponent<UILabel>("lbl_fightNum");
		lbl_vip = GetSelfChildComponent<UILabel>("lbl_vip");
		FightHitView = GetSelfChild("FightHitView");
		btn_detail = GetSelfChild("btn_detail");
		btn_closeFightView = GetSelfChild("btn_closeFightView");
		// Needs SetChannel to have run already, since channel is null until then.
		friendBusinessObject = (channel.PostCommand("getBusiness", new object[1] { "friend" }) as FriendBusinessObject);
		rolelevelDatas = (channel.PostCommand("getSystemDataList", new object[2] { 60, 0 }) as Dictionary<int, RolelevelData>);
		roleInfoBusiness = (channel.PostCommand("getBusiness", new object[1] { "roleInfo" }) as RoleInfoBusinessObject);
		UIEventListener.Get(Btn_equip1).onClick = OnClickShowTips;
		UIEventListener.Get(Btn_equip2).onClick = OnClickShowTips;
		UIEventListener.Get(Btn_equip3).onClick = OnClickShowTips;
		UIEventListener.Get(Btn_equip4).onClick = OnClickShowTips;
		UIEventListener.Get(btn_skill1).onClick = OnClickShowTips;
		UIEventListener.Get(btn_skill2).onClick = OnClickShowTips;
		UIEventListener.Get(Btm_BackToFightView).onClick = OnClickClose;
		UIEventListener.Get(btn_detail).onClick = OnClickDetail;
		UIEventListener.Get(btn_closeFightView).onClick = OnClickCloseFightView;
        UIEventListener.Get(btn_interaction).onClick = OnClickInteraction;
		channel.Notify("showGrilEffect", true);
		channel.Notify("HideMain", true);
		// Paired with RemoveDataListener in OnDestroy; InteractBack redraws the interaction button
		// when the reply arrives.
		channel.AddDataListener("interact_friend", InteractBack);
		// friendPanel stays hidden while this view is open and is shown again in OnDestroy.
		NGUITools.SetActive(friendPanel, false);
		NGUITools.SetActive(equipList, true);
		NGUITools.SetActive(SkillGroup, true);
		// FightHitView stays active but at scale zero, so OnClickDetail can tween it up to full
		// size and OnClickCloseFightView can shrink it away again.
		NGUITools.SetActive(FightHitView, true);
		FightHitView.transform.localScale = Vector3.zero;
        InitView();
	}

    private void InitView()
    {
        userFriend = FriendInfo.RRIENDINFO;
        lbl_friendName.text = userFriend.nickName;
        lbl_friendRank.text = "Rank." + userFriend.level;
        lbl_vip.text = "VIP." + userFriend.VIPLevel;
        // The first girl reuses the template icon btn_tex_head itself; each further girl gets a
        // clone parented under showHeadGrid with its scale reset to one. Reposition lays them out
        // once all of them exist.
        for (int i = 0; i < userFriend.Girls.Count; i++)
        {
            GameObject item;
            if (i == 0)
            {
                item = btn_tex_head;
            }
            else
            {
                item = (UnityEngine.Object.Instantiate(btn_tex_head) as GameObject);
                item.transform.parent = showHeadGrid.transform;
                item.transform.localScale = Vector3.one;
            }
            InitHeadIcon(item, userFriend.Girls[i]);
        }
        showHeadGrid.GetComponent<UIGrid>().Reposition();
        ChangeInteractionState();
        // Selects the first girl, whose data sits on btn_tex_head, so the friend is expected to
        // have at least one girl.
        OnClickHeadIcon(btn_tex_head);
    }

	private void InitHeadIcon(GameObject item, ProtoUserGirl girl)
	{
		// The 58 lookup is cast to RoleData for the head icon. The girl is stored as the icon's UI
		// data so OnClickHeadIcon can read her back from the clicked object.
		SetUITexture(item.GetComponent<UITexture>(), (channel.PostCommand("getSystemData", new object[2] { 58, girl.girlID }) as RoleData).headIconID, 0f);
		GetUIData(item).data = girl;
		UIEventListener.Get(item).onClick = OnClickHeadIcon;
	}

	private void OnClickHeadIcon(GameObject btn)
	{
        SoundManager.PlaySound(4132);
		// Moves the selection marker to 73 units above the clicked icon.
		Toggle.transform.localPosition = new Vector3(0f, 73f, 0f) + btn.transform.localPosition;
		userGirl = (GetUIData(btn).data as ProtoUserGirl);
		RoleData roleData = channel.PostCommand("getSystemData", new object[2] { 58, userGirl.girlID }) as RoleData;
		lbl_girlName.text = roleData.resourceID + roleData.name;
		girlAttribute = GetAttackDefenseHPCount();
		EquipSettingModule.GirlFightInfo girlFightInfo = new EquipSettingModule.GirlFightInfo();
		// The fight number weights attack by 2, defence by 5 and hp by one fifth using integer
		// division. For attack 135, defence 40 and hp 1002 it is 270 + 200 + 200 = 670.
		girlFightInfo.i_FightHit = girlAttribute["attack"] * 2 + girlAttribute["defence"] * 5 + girlAttribute["hp"] / 5;
		girlFightInfo.pBaseInfoItem.i_Hp = girlAttribute["rolehp"];
		girlFightInfo.pBaseInfoItem.i_AttackHit = girlAttribute["roleattack"];
		girlFightInfo.pBaseInfoItem.i_Defanse = girlAttribute["roledefence"];
		// The breakdown splits each stat three ways: the base part is the role-only value, the
		// middle part is the friend's core value, and the equipment part is what remains of the
		// total after subtracting both. For example, hp 1002 with rolehp 800 and core hp 50 leaves
		// 152 for equipment.
		girlFightInfo.pInInfoItem.i_Hp = userFriend.core.hp;
		girlFightInfo.pInInfoItem.i_AttackHit = userFriend.core.attack;
		girlFightInfo.pInInfoItem.i_Defanse = userFriend.core.defence;
		girlFightInfo.pEquipInfoItem.i_Hp = girlAttribute["hp"] - girlAttribute["rolehp"] - userFriend.core.hp;
		girlFightInfo.pEquipInfoItem.i_AttackHit = girlAttribute["attack"] - girlAttribute["roleattack"] - userFriend.core.attack;
		girlFightInfo.pEquipInfoItem.i_Defanse = girlAttribute["defence"] - girlAttribute["roledefence"] - userFriend.core.defence;
		FightHitView.GetComponent<FightValueInfo>().SetFightInfo(girlFightInfo);
		lbl_fightNum.text = girlFightInfo.i_FightHit.ToString();
		lbl_attackRight.text = girlAttribute["attack"].ToString();
		lbl_hpRight.text = girlAttribute["hp"].ToString();
		lbl_defanceRight.text = girlAttribute["defence"].ToString();
		lbl_levelLeft.text = "Rank." + userGirl.level;
		// Grows the stats panel from zero each time a girl is selected.
		iTween.ScaleFrom(GirlsInfo, Vector3.zero, 1f);
		// Each slot stores its item ID as UI data for OnClickShowTips; when a lookup returns null,
		// that slot keeps whatever it showed before.
		WeaponData weaponData = channel.PostCommand("getSystemData", new object[2] { 74, userGirl.weaponInfo1.itemID }) as WeaponData;
		if (weaponData != null)
		{
			InitEquipItem(Btn_equip1, weaponData.name, weaponData.iconID, weaponData.starLevel, weaponData.additionLevel, userGirl.weaponInfo1.strongLevel, weaponData.maxBreak, userGirl.weaponInfo1.Rank);
			GetUIData(Btn_equip1).data = userGirl.weaponInfo1.itemID;
		}
		// The second weapon slot is shown only when the girl has a second weapon.
		NGUITools.SetActive(Btn_equip2, userGirl.weaponInfo2 != null);
		if (userGirl.weaponInfo2 != null)
		{
			WeaponData weaponData2 = channel.PostCommand("getSystemData", new object[2] { 74, userGirl.weaponInfo2.itemID }) as WeaponData;
			if (weaponData2 != null)
			{
				InitEquipItem(Btn_equip2, weaponData2.name, weaponData2.iconID, weaponData2.starLevel, weaponData2.additionLevel, userGirl.weaponInfo2.strongLevel, weaponData2.maxBreak, userGirl.weaponInfo2.Rank);
				GetUIData(Btn_equip2).data = userGirl.weaponInfo2.itemID;
			}
		}
		// The outfit and the addons each also fill one skill button from the 64 lookup; that
		// button keeps the skill ID, so its tip opens in skill mode.
		OutfitData outfitData = channel.PostCommand("getSystemData", new object[2] { 47, userGirl.outfitInfo.itemID }) as OutfitData;
		if (outfitData != null)
		{
			InitEquipItem(Btn_equip3, outfitData.name, outfitData.iconID, outfitData.starLevel, outfitData.additionLevel, userGirl.outfitInfo.strongLevel, outfitData.maxBreak, userGirl.outfitInfo.Rank);
			GetUIData(Btn_equip3).data = userGirl.outfitInfo.itemID;
			SkillData skillData = channel.PostCommand("getSystemData", new object[2] { 64, outfitData.skillID }) as SkillData;
			SetUITexture(tex_skillIcon1, skillData.iconID, 0f);
			lbl_skill1Desc.text = skillData.name;
			GetUIData(btn_skill1).data = outfitData.skillID;
		}
		AddonsData obj = channel.PostCommand("getSystemData", new object[2] { 1, userGirl.addonsInfo.itemID }) as AddonsData;
		if (obj != null)
		{
			InitEquipItem(Btn_equip4, obj.name, obj.iconID, obj.starLevel, obj.additionLevel, userGirl.addonsInfo.strongLevel, obj.maxBreak, userGirl.addonsInfo.Rank);
			GetUIData(Btn_equip4).data = userGirl.addonsInfo.itemID;
			SkillData skillData2 = channel.PostCommand("getSystemData", new object[2] { 64, obj.skillID }) as SkillData;
			SetUITexture(tex_skillIcon2, skillData2.iconID, 0f);
			lbl_skill2Desc.text = skillData2.name;
			GetUIData(btn_skill2).data = obj.skillID;
		}

	    // The first selection creates the model at a fixed position and scale with the girl's
	    // weapon, outfit and addons. Later selections send three createModelToChange commands that
	    // swap the leg, weapon and canon parts for the new girl's items.
	    if (isFirstShowRole)
	    {
            isFirstShowRole = false;
	        VSpriteInfo vSpriteInfo = new VSpriteInfo();
	        vSpriteInfo.id = 1;
	        vSpriteInfo.isBoss = 0;
	        vSpriteInfo.level = 1;
	        vSpriteInfo.AddWeaponId(userGirl.weaponInfo1.itemID, 0);
	        vSpriteInfo.AddOutfitId(userGirl.outfitInfo.itemID, 0);
	        vSpriteInfo.AddAddonsId(userGirl.addonsInfo.itemID, 0);
	        vSpriteInfo.dirX = 1;
	        vSpriteInfo.name = "nio";
	        vSpriteInfo.roleID = userGirl.girlID;
	        vSpriteInfo.scale = 0.27f;
	        vSpriteInfo.y = -0.3f;
	        vSpriteInfo.x = -0.55f;
	        channel.PostCommand(BattleFieldCommandConst.CREATE_SPRITE_TO_SHOW_GIRL_SCENE, vSpriteInfo);
	    }
	    else
	    {
            channel.PostCommand("createModelToChange", 1, OtakuOutfitType.LEG, userGirl.outfitInfo.itemID, userGirl.girlID);
            channel.PostCommand("createModelToChange", 1, OtakuOutfitType.WEAPON, userGirl.weaponInfo1.itemID, userGirl.girlID);
            channel.PostCommand("createModelToChange", 1, OtakuOutfitType.CANON, userGirl.addonsInfo.itemID, userGirl.girlID);
	    }
	}

	/// <summary>
	/// Fills one equipment slot with its name, icon, a star sprite from GetCodeStar, an enhance
	/// label shown as "+n" only when strongLevel is above zero, and up to five rank marks.
	/// </summary>
	private void InitEquipItem(GameObject obj, string name, string iconID, int starLevel, int additionLevel, int strongLevel, int maxBreak, int nowRank)
	{
		GetChildComponent<UILabel>(obj, "lbl_name").text = name;
		SetUITexture(GetChildComponent<UITexture>(obj, "EquipIcon"), iconID, 1f);
		GetChildComponent<UISprite>(obj, "EquipLevel").spriteName = GetCodeStar(starLevel, additionLevel);
		GameObject child = GetChild(obj, "LVmarkGrid");
		List<UISprite> list = new List<UISprite>();
		list.Add(GetChildComponent<UISprite>(obj, "spr_BaseLV1"));
		list.Add(GetChildComponent<UISprite>(obj, "spr_BaseLV2"));
		list.Add(GetChildComponent<UISprite>(obj, "spr_BaseLV3"));
		list.Add(GetChildComponent<UISprite>(obj, "spr_BaseLV4"));
		list.Add(GetChildComponent<UISprite>(obj, "spr_BaseLV5"));
		GameObject child2 = GetChild(obj, "lbl_enhanceLevel");
		if (strongLevel > 0)
		{
			NGUITools.SetActive(child2, true);
			child2.GetComponent<UILabel>().text = "+" + strongLevel;
		}
		else
		{
			NGUITools.SetActive(child2, false);
		}
		// A maxBreak of 0 hides the whole mark row and returns, so the rank loop is skipped.
		if (maxBreak == 0)
		{
			NGUITools.SetActive(child, false);
			return;
		}
		NGUITools.SetActive(child, true);
		// Of the five marks, those below nowRank get the filled star, those from nowRank up to
		// maxBreak get the empty star, and the rest are hidden. With maxBreak 3 and nowRank 1 that
		// gives one filled, two empty and two hidden.
		for (int i = 0; i < 5; i++)
		{
			// Each mark is activated again first, because the same slot objects are reused for
			// every selected girl and an earlier one may have hidden it.
			NGUITools.SetActive(list[i].gameObject, true);
			if (i >= nowRank)
			{
				if (i >= maxBreak)
				{
					NGUITools.SetActive(list[i].gameObject, false);
				}
				else
				{
					list[i].spriteName = "bg_equip_setting_hide_star";
				}
			}
			else
			{
				list[i].spriteName = "bg_equip_setting_star";
			}
		}
	}

	/// <summary>
	/// Replaces the equipment and skill panels with the stats breakdown using a 0.7 s scale tween;
	/// OnClickCloseFightView runs the reverse.
	/// </summary>
	private void OnClickDetail(GameObject btn)
	{
		iTween.ScaleTo(FightHitView, Vector3.one, 0.7f);
		iTween.ScaleTo(equipList, Vector3.zero, 0.7f);
		iTween.ScaleTo(SkillGroup, Vector3.zero, 0.7f);
	}

	private void OnClickCloseFightView(GameObject btn)
	{
		iTween.ScaleTo(FightHitView, Vector3.zero, 0.7f);
		iTween.ScaleTo(equipList, Vector3.one, 0.7f);
		iTween.ScaleTo(SkillGroup, Vector3.one, 0.7f);
	}

	private void OnClickShowTips(GameObject btn)
	{
        SoundManager.PlaySound(4132);
		// Buttons whose names contain "skill" hold a skill ID and open the tip with true;
		// equipment buttons hold an item ID and pass false. The UI data is unboxed to int, so
		// OnClickHeadIcon must have set it.
		if (btn.name.Contains("skill"))
		{
			ItemViewer.Channel.PostCommand("ShowItemTip", (int)GetUIData(btn).data, true);
		}
		else
		{
			ItemViewer.Channel.PostCommand("ShowItemTip", (int)GetUIData(btn).data, false);
		}
	}

	private void OnClickClose(GameObject btn)
	{
        channel.Notify("union_hide_manu", true);
        SoundManager.PlaySound(4132);
	    // Destroying the object triggers OnDestroy, which does the remaining cleanup.
	    NGUITools.Destroy(base.gameObject);
	}

	private void OnDestroy()
	{
	    // Tears down the show scene, reverses both notifications Start sent by sending false, and
	    // stops listening for interaction replies.
	    channel.PostCommand(BattleFieldCommandConst.DESTROY_SHOW_GIRL_SCENE);
		channel.Notify("showGrilEffect", false);
		channel.Notify("HideMain", false);
        channel.RemoveDataListener("interact_friend", InteractBack);
	    NGUITools.SetActive(friendPanel, true);
	}

	/// <summary>
	/// Must be called before Start; friendPanel is the panel that stays hidden while this view is
	/// open.
	/// </summary>
	public void SetChannel(CommandChannel _channel, GameObject _friendPanel)
	{
		channel = _channel;
		friendPanel = _friendPanel;
	}

	private void OnClickInteraction(GameObject btn)
	{
        SoundManager.PlaySound(4132);
		// Looks the friend up in the player's own friend list. If the friend is not found, alert
		// 60204 is shown. A pending feedback sends interaction type 1. Otherwise, an interaction
		// still allowed today sends type 0. If neither applies, nothing is sent.
		ProtoUserFriend friendById = friendBusinessObject.GetFriendById(userFriend.friendID);
		if (friendById == null)
		{
			Alert.Show(60204, 1, null, null, null, true, "确定", "取消");
		}
		else if (friendById.IsFeedback)
		{
			interactType = 1;
			channel.Net.HTTP_INTERACT_FRIEND(userFriend.friendID, 1);
		}
		else if (friendById.CanInteractToday)
		{
			interactType = 0;
			channel.Net.HTTP_INTERACT_FRIEND(userFriend.friendID, 0);
		}
	}

	private object InteractBack(object[] values)
	{
		// Runs when interact_friend data arrives and only redraws the button.
		ChangeInteractionState();
		return null;
	}

	private void ChangeInteractionState()
	{
		// Reads the flags from userFriend, the snapshot shown in this view, not from the friend
		// list lookup. IsFeedback is checked before CanInteractToday, as in OnClickInteraction,
		// and the grey state covers neither.
		ProtoUserFriend protoUserFriend = userFriend;
		if (protoUserFriend.IsFeedback)
		{
			btn_interaction.GetComponent<UISprite>().spriteName = "friend_img_blue";
			spr_interaction.spriteName = "friend_img_sendpoint";
		}
		else if (protoUserFriend.CanInteractToday)
		{
			btn_interaction.GetComponent<UISprite>().spriteName = "friend_img_purple";
			spr_interaction.spriteName = "friend_img_recivepoint";
		}
		else
		{
			btn_interaction.GetComponent<UISprite>().spriteName = "friend_img_garywig";
			spr_interaction.spriteName = "friend_img_sendpointunuse";
		}
	}

	private Dictionary<string, int> GetAttackDefenseHPCount()
	{
		GirlBusinessObject girlBusinessObject = (GirlBusinessObject)channel.PostCommand("getBusiness", new object[1] { "girl" });
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		// Favor bonuses for the girl's ID and favor level. Keys 501, 504, 506 and 510 are read
		// below and must be present, or the indexer throws.
		Dictionary<int, int> girlLikeProp = girlBusinessObject.GetGirlLikeProp(userGirl.girlID, userGirl.favorLevel);
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int value = 0;
		int value2 = 0;
		int value3 = 0;
		// Takes the first level row matching both the girl's ID and her level; with no match, base
		// attack, defence and hp stay 0.
		foreach (RolelevelData value4 in rolelevelDatas.Values)
		{
			if (value4.roleID != userGirl.girlID || value4.level != userGirl.level)
			{
				continue;
			}
			value = value4.attack;
			value2 = value4.physicalDefence;
			value3 = value4.hp;
			break;
		}
		// An equipment ID of 0 means an empty slot, which adds nothing.
		int weapon = userGirl.weapon1;
		int weapon2 = userGirl.weapon2;
		int outfit = userGirl.outfit;
		int addons = userGirl.addons;
		// Attack is the base scaled by key 506 as a percentage, plus the flat key 501, rounded by
		// Convert.ToInt32 to the nearest integer with ties to even, plus the friend's core attack.
		// Base 100 with 20 and 15 gives 100 * 1.2 + 15 = 135 before core and weapons.
		num = Convert.ToInt32((double)value * (1.0 + (double)girlLikeProp[506] * 0.01) + (double)girlLikeProp[501]) + userFriend.core.attack;
		if (weapon != 0)
		{
			num += (channel.PostCommand("getSystemData", new object[2] { 74, weapon }) as WeaponData).attack;
		}
		if (weapon2 != 0)
		{
			num += (channel.PostCommand("getSystemData", new object[2] { 74, weapon2 }) as WeaponData).attack;
		}
		// Defence gets no favor scaling: it is base plus core, then the outfit's defence.
		num2 = value2 + userFriend.core.defence;
		// Hp follows the same pattern as attack with keys 510 and 504, then adds outfit and addons
		// hp.
		num3 = Convert.ToInt32((double)value3 * (1.0 + (double)girlLikeProp[510] * 0.01) + (double)girlLikeProp[504]) + userFriend.core.hp;
		if (outfit != 0)
		{
			OutfitData outfitData = channel.PostCommand("getSystemData", new object[2] { 47, outfit }) as OutfitData;
			num2 += outfitData.defence;
			num3 += outfitData.hp;
		}
		if (addons != 0)
		{
			num3 += (channel.PostCommand("getSystemData", new object[2] { 1, addons }) as AddonsData).hp;
		}
		dictionary["attack"] = num;
		dictionary["defence"] = num2;
		dictionary["hp"] = num3;
		// The role-only values repeat the same formulas without core or equipment, which lets
		// OnClickHeadIcon split the totals into their parts.
		dictionary["roleattack"] = Convert.ToInt32((double)value * (1.0 + (double)girlLikeProp[506] * 0.01) + (double)girlLikeProp[501]);
		dictionary["roledefence"] = value2;
		dictionary["rolehp"] = Convert.ToInt32((double)value3 * (1.0 + (double)girlLikeProp[510] * 0.01) + (double)girlLikeProp[504]);
		return dictionary;
	}
}
