/*
 * Runs the equipment screen for the girl in one battle slot, which the constructor picks from
 * isSecondGirl. Init adds the UIEquipSetting panel. InitPanel wires the view and the data
 * listeners, and the view's ready callback InitGoon builds the preview sprite (storing
 * combatantId), fills the slot summary through InitGirlEquipSettingMain and subscribes the click
 * handlers. Slot state lives in dic_EquipSettingItemList, rebuilt by InitNowEquipList;
 * nowEquipWeight holds the worn weights and changeEquipWeight a preview with one candidate swapped
 * in. Choosing a slot lists owned items through EquipTypeById, EquipSettingItemList and SortList,
 * and equipping first checks the total weight against the cap before the request is sent.
 */
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

public class EquipSettingModule : BaseModule
{

	private GameObject _equipSetting;
	private UIEquipSetting _uiEquipSetting;
	/// <summary>
	/// Girl business object; its currentBattleGirlsID maps a battle status to the girl id in that
	/// slot, and this module reads and rewrites that map throughout.
	/// </summary>
	private GirlBusinessObject _girlArray;
	private ItemBusinessObject _itemArray;
	private GameUserBusinessObject _userInfo;
	private RoleInfoBusinessObject _roleBusiness;
	/// <summary>
	/// Girl id last shown. InitUserInfo, InitGirlEquipSettingMain and AGIconClick set it;
	/// InitGirlList uses it to move that girl into this module's slot, and the list filters use it
	/// to pick girl-specific item types.
	/// </summary>
	private int _nowSelectGirl;
	/// <summary>
	/// Selected slot index, set by MainTypeClick from the tab position and 0 at start. It keys
	/// dic_EquipSettingItemList and decides which weight field and which model part a candidate
	/// item changes.
	/// </summary>
	private int _nowSelectEquipType;
	private CoreAdditionBusinessObject coreBusiness;
	/// <summary>
	/// Combat stat breakdown rebuilt by GirlsFightInfo and handed to the fight info view by
	/// ShowGirlsFightInfo and AGIconClick.
	/// </summary>
	GirlFightInfo _GirlsFightInfo = new GirlFightInfo();

    /// <summary>
    /// Id of the item whose enhancement screen was opened last; EquipConsolidateBack matches list
    /// rows against it.
    /// </summary>
    private int isConsolidateId;
    /// <summary>
    /// Battle slot this screen edits, fixed in the constructor; every lookup of the active girl
    /// goes through currentBattleGirlsID with this key.
    /// </summary>
    private ProtoGirlStatus _protoGirlStatus;
    /// <summary>
    /// Handle returned when the preview sprite is created. Model part swaps and action commands
    /// address the sprite through it, so ShowGirl must run before them.
    /// </summary>
    private int combatantId;
    /// <summary>
    /// Ids of the worn items for the selected slot group: both weapon ids when a weapon slot is
    /// selected, else the single slot's id. It is passed to the list views to mark worn rows.
    /// </summary>
    List<int> nowEquipItemIdList = new List<int>();
    /// <summary>
    /// Weights of the items currently worn, plus the cap taken from the account level; this is the
    /// baseline for the equip check in EquipEnterClick.
    /// </summary>
    GirlsEquipWeight nowEquipWeight = new GirlsEquipWeight();
    /// <summary>
    /// Preview weights in which one slot holds a candidate item; the weight bar shows this record
    /// while the user browses candidates.
    /// </summary>
    GirlsEquipWeight changeEquipWeight = new GirlsEquipWeight();

	public EquipSettingModule(CommandChannel c) : base(c)
	{
		// The girl, item and user objects use direct casts, which throw on a wrong type, while
		// role info and core addition use as, which yields null instead.
		_girlArray = (GirlBusinessObject) channel.PostCommand("getBusiness", "girl");
		_itemArray = (ItemBusinessObject) channel.PostCommand("getBusiness", "item");
		_userInfo = (GameUserBusinessObject) channel.PostCommand("getBusiness", "user");
		_roleBusiness = channel.PostCommand("getBusiness", "roleInfo") as RoleInfoBusinessObject;
		coreBusiness = channel.PostCommand("getBusiness", "coreAddition") as CoreAdditionBusinessObject;

        // The second-girl flag selects the SecondFighting slot; otherwise the primary Fighting
        // slot is edited.
        if (_girlArray.isSecondGirl) {
            _protoGirlStatus = ProtoGirlStatus.SecondFighting;
        }
        else {
            _protoGirlStatus = ProtoGirlStatus.Fighting;
        }
		// Requests preloading of the panel and the two list item resources by name.
		StartPreLoad(new string[]{"UIEquipSetting","AGIconItem","EquipListItem"});
	}

	public override void Init()
	{
		_channel.PostCommand("removeAllLive2D");
		// InitPanel is passed to AddChild as the callback that receives the created panel object
		// on the UI layer.
		AddChild("UIEquipSetting", InitPanel, LayerType.LAYER_UI);
	}

    /// <summary>
    /// Listener for User_Notify, also called directly from AGIconClick with null since the argument
    /// is not read. It recomputes the header stats for the girl in this module's slot and refreshes
    /// the weight cap.
    /// </summary>
    private object InitUserInfo(object[] values)
    {
        ProtoUserGirl i_ActiveGirl = _girlArray.GetGirlById(_girlArray.currentBattleGirlsID[_protoGirlStatus]);
        Dictionary<string, int> i_UserPro = _roleBusiness.getAttackDefenseHPCount(i_ActiveGirl.level, _protoGirlStatus);
        _nowSelectGirl = i_ActiveGirl.girlID;
        int i_NowLevel = i_ActiveGirl.level;
        int i_HPCount = i_UserPro["hp"];
        int i_AttackCount = i_UserPro["attack"];
        int i_DefseCount = i_UserPro["defense"];
        // Combat score is attack*2 + defense*5 + hp/5 with integer division. For example, attack
        // 100, defense 40 and hp 1003 give 200 + 200 + 200 = 600.
        int i_HPEvluate = i_AttackCount * 2 + i_DefseCount * 5 + i_HPCount / 5;
        float i_NowExp = i_ActiveGirl.experience;
        int i_MaxExp = ((ExpData)channel.PostCommand("getSystemData", ExpData.FILENAME, i_ActiveGirl.level)).roleExp;
        // The weight cap follows the account level, not the girl's level, and both weight records
        // share it.
        nowEquipWeight.i_MaxWeightCount = ((ExpData)channel.PostCommand("getSystemData", ExpData.FILENAME, _userInfo.gameUserProto.level)).maxWeight;
        changeEquipWeight.i_MaxWeightCount = nowEquipWeight.i_MaxWeightCount;
        // i_NowExp is a float, so this is real division. For example, 150 of 600 gives 0.25 for
        // the bar, while the label reads 150/600.
        float i_ExpEvluate = i_NowExp / i_MaxExp;
        _uiEquipSetting.RefreshUserInfo(i_NowLevel.ToString(), i_HPCount.ToString(), i_AttackCount.ToString(), i_DefseCount.ToString(), i_ExpEvluate, i_NowExp + "/" + i_MaxExp, i_HPEvluate);
        GirlsFightInfo(i_ActiveGirl);
        return null;
    }

	/// <summary>
	/// Fills _GirlsFightInfo with three stat groups: base values from role info, the summed values
	/// of the worn equipment from system data, and the core addition values. It does not push them
	/// to the UI itself.
	/// </summary>
	public void GirlsFightInfo(ProtoUserGirl pGirl)
	{
		Dictionary<string,int> i_UserPro = _roleBusiness.getAttackDefenseHPCount(pGirl.level,_protoGirlStatus);

		int i_HPEvluate = i_UserPro["hp"];
		int i_AttackCount = i_UserPro["attack"];
		int i_DefseCount = i_UserPro["defense"];

		// The score uses the total hp, attack and defense keys, while the base group below uses
		// the role-only keys.
		int i_TotalEvaluateCount = i_AttackCount * 2 + i_DefseCount * 5 + i_HPEvluate / 5;
		_GirlsFightInfo.i_FightHit = i_TotalEvaluateCount;

		_GirlsFightInfo.pBaseInfoItem.i_Hp = i_UserPro["rolehp"];
		_GirlsFightInfo.pBaseInfoItem.i_AttackHit = i_UserPro["roleattack"];
		_GirlsFightInfo.pBaseInfoItem.i_Defanse = i_UserPro["roledefense"];

		// The same locals are reused as accumulators for equipment values, so they must be zeroed
		// here.
		i_HPEvluate = 0;
		i_AttackCount = 0;
		i_DefseCount = 0;

		// An id of 0 marks an empty slot and is skipped. Weapons add attack only, the outfit adds
		// hp and defence, and addons add hp only.
		if(pGirl.weapon1 != 0)
		{
			i_AttackCount += ((WeaponData)channel.PostCommand("getSystemData", WeaponData.FILENAME,pGirl.weapon1)).attack;
		}
		if(pGirl.weapon2 != 0)
		{
			i_AttackCount += ((WeaponData)channel.PostCommand("getSystemData", WeaponData.FILENAME,pGirl.weapon2)).attack;
		}
		if(pGirl.outfit != 0)
		{
			i_HPEvluate += ((OutfitData)channel.PostCommand("getSystemData", OutfitData.FILENAME,pGirl.outfit)).hp;
			i_DefseCount += ((OutfitData)channel.PostCommand("getSystemData", OutfitData.FILENAME,pGirl.outfit)).defence;
		}
		if(pGirl.addons != 0)
		{
			i_HPEvluate += ((AddonsData)channel.PostCommand("getSystemData", AddonsData.FILENAME,pGirl.addons)).hp;
		}
		_GirlsFightInfo.pEquipInfoItem.i_Hp = i_HPEvluate;
		_GirlsFightInfo.pEquipInfoItem.i_AttackHit = i_AttackCount;
		_GirlsFightInfo.pEquipInfoItem.i_Defanse = i_DefseCount;

		// Core addition values come from the shared core business object and do not depend on
		// pGirl.
		_GirlsFightInfo.pInInfoItem.i_Hp = coreBusiness.coreAddition.hp;
		_GirlsFightInfo.pInInfoItem.i_AttackHit = coreBusiness.coreAddition.attack;
		_GirlsFightInfo.pInInfoItem.i_Defanse = coreBusiness.coreAddition.defence;
	}

	/// <summary>
	/// Listener for Girls_Notify. When a girl has been selected, it first places her into this
	/// module's slot, then redraws the model part for the selected slot and rebuilds the summary.
	/// </summary>
	private object InitGirlList(object[] values)
	{
        // If the selected girl's status is a key in the map, that slot takes this slot's old girl,
        // so the change is a swap. For example, with Fighting=2, SecondFighting=3, girl 3 selected
        // on the Fighting screen and girl 3's status SecondFighting, SecondFighting becomes 2 and
        // Fighting becomes 3.
        if (_nowSelectGirl > 0){
            if (_girlArray.currentBattleGirlsID.ContainsKey(_girlArray.GetGirlById(_nowSelectGirl).status))
            {
                _girlArray.currentBattleGirlsID[_girlArray.GetGirlById(_nowSelectGirl).status] = _girlArray.currentBattleGirlsID[_protoGirlStatus];
            }
            _girlArray.currentBattleGirlsID[_protoGirlStatus] = _nowSelectGirl;
        }
		ProtoUserGirl i_ActiveGirl = _girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]);

		// Only the model part for the selected slot is redrawn. Weapon slots fall back to the
		// other weapon when their own is empty, so a weapon shows if either slot has one.
		if (_nowSelectEquipType == 0) {
            if (i_ActiveGirl.weapon1 != 0)
			{
				SetEquipToVspriteInfo (i_ActiveGirl.weapon1, OtakuOutfitType.WEAPON, i_ActiveGirl.girlID);
			}else
			{
				SetEquipToVspriteInfo (i_ActiveGirl.weapon2, OtakuOutfitType.WEAPON, i_ActiveGirl.girlID);
			}
		}
		if (_nowSelectEquipType == 1) {
            if (i_ActiveGirl.weapon2 != 0)
			{
				SetEquipToVspriteInfo (i_ActiveGirl.weapon2, OtakuOutfitType.WEAPON, i_ActiveGirl.girlID);
			}else
			{
				SetEquipToVspriteInfo (i_ActiveGirl.weapon1, OtakuOutfitType.WEAPON, i_ActiveGirl.girlID);
			}
		}
		// For the outfit slot, the current weapon (the first weapon preferred) and the addons are
		// reapplied after the outfit.
		if (_nowSelectEquipType == 2) {
            SetEquipToVspriteInfo (i_ActiveGirl.outfit, OtakuOutfitType.LEG, i_ActiveGirl.girlID);

            if(i_ActiveGirl.weapon1 != 0){
                SetEquipToVspriteInfo (i_ActiveGirl.weapon1, OtakuOutfitType.WEAPON, i_ActiveGirl.girlID);
            }else{
                SetEquipToVspriteInfo (i_ActiveGirl.weapon2, OtakuOutfitType.WEAPON, i_ActiveGirl.girlID);
            }

            SetEquipToVspriteInfo (i_ActiveGirl.addons, OtakuOutfitType.CANON, i_ActiveGirl.girlID);
		}
		if (_nowSelectEquipType == 3) {
            SetEquipToVspriteInfo (i_ActiveGirl.addons, OtakuOutfitType.CANON, i_ActiveGirl.girlID);
		}
        // The summary is rebuilt from the girl now in this slot, which after the swap above is the
        // selected one.
        InitGirlEquipSettingMain(_girlArray.GetGirlById(_girlArray.currentBattleGirlsID[_protoGirlStatus]));
        // Here SetShowGirlAction gets only combatantId, whereas MainTypeClick also passes an
        // action name.
        channel.PostCommand(CommandName.SetShowGirlAction, combatantId);
		return null;
	}

	/// <summary>
	/// Receives the created panel, keeps its UIEquipSetting component and gives the view InitGoon
	/// as its ready callback. The two data listeners registered here are removed in Destroy.
	/// </summary>
	private void InitPanel(GameObject go)
	{
        channel.Notify(NotifyName.BackGroundChanger, "bg_main");
		_equipSetting = go;
		_uiEquipSetting = _equipSetting.GetComponent<UIEquipSetting>();
		_uiEquipSetting.SetChannel (channel, InitGoon);
        // The loading overlay shown here is hidden at the end of ShowGirl.
        channel.Notify("showResLoading");

		channel.AddDataListener (DataName.User_Notify, InitUserInfo);
		channel.AddDataListener (DataName.Girls_Notify, InitGirlList);
	}

    /// <summary>
    /// The enhancement cap is half the account level (integer division) plus a bonus found by a
    /// packed key, and rank 0 skips the lookup. For example, star 3, plus sign 1 and rank 2 pack to
    /// 312, and account level 25 gives 12 plus that row's addStrengthenMaxLevel. The digits stay
    /// apart only while isPlus and rank are below 10.
    /// </summary>
    int GetMaxUpLevel(int starLevel, int isPlus, int rank)
    {
        int i_AddLevel = rank == 0 ? 0 : (channel.PostCommand("getSystemData", EquipadvanceData.FILENAME, starLevel * 100 + isPlus * 10 + rank) as EquipadvanceData).addStrengthenMaxLevel;
        int i_2 = _userInfo.gameUserProto.level / 2 + i_AddLevel;
        return i_2;
    }

	/// <summary>
	/// Ready callback from the view. It sets the slot-entry button's visibility, opens the fight
	/// view if flagged, then builds the model, the summary and the click handlers. ShowGirl runs
	/// first so that combatantId exists before any handler sends a model change.
	/// </summary>
	private void InitGoon ()
	{
        // A ban entry of 1 hides the slot-entry button whatever the open check would report.
        if (!_userInfo.banlist.Contains(1))
        {
            if ((bool)_channel.PostCommand(CommandName.GetButtonIsOpen , 302)) {
                _uiEquipSetting.btn_EquipSlotEnter.SetActive(true);
            }else{
                _uiEquipSetting.btn_EquipSlotEnter.SetActive(false);
            }
        }
        else {
            _uiEquipSetting.btn_EquipSlotEnter.SetActive(false);
        }
        // The fight-view flag is consumed, since it is cleared here. The fight view opens only on
        // the visit that set it, and that visit hides the slot-entry and main page buttons.
        if (_girlArray.isEquipSettingFightView) {
            channel.Notify(NotifyName.HideMain, true);
            channel.Notify(NotifyName.BackGroundChanger, "bg_main");
            _uiEquipSetting.fightView.gameObject.SetActive(true);
            _uiEquipSetting.btn_EquipSlotEnter.SetActive(false);
            _uiEquipSetting.btn_BacktoMainpage.gameObject.SetActive(false);
            _girlArray.isEquipSettingFightView = false;
        }
		ShowGirl ();
        InitGirlEquipSettingMain( _girlArray.GetGirlById(_girlArray.currentBattleGirlsID[_protoGirlStatus]));
		ClickEvent ();
        _channel.Notify(NotifyName.OpenModuleEnd);
        channel.Notify(NotifyName.ShowGrilEffect, true);
	}

	/// <summary>
	/// Builds a VSpriteInfo for the active girl with her weapon, outfit and addons, sets its
	/// position and scale, and creates the preview sprite. A one-second timeout then hides
	/// animCollider.
	/// </summary>
	public void ShowGirl()
	{
        TimerUtil.SetTimeout(CloseCollider,1f,null);
        ProtoUserGirl i_ActiveGirl = _girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]);
		info = new VSpriteInfo ();
		info.id = 1;
		info.isBoss = 0;
		info.level = 1;
        // The first weapon is preferred, and the second is used only when the first is empty, as
        // in the slot refresh paths.
        if (i_ActiveGirl.weapon1 != 0)
		{
            info.AddWeaponId(i_ActiveGirl.weapon1,0);
		}else
		{
            info.AddWeaponId(i_ActiveGirl.weapon2,0);
		}

        info.AddOutfitId(i_ActiveGirl.outfit,0);
        info.AddAddonsId(i_ActiveGirl.addons,0);
		info.dirX = 1;

        RoleData data = (RoleData)channel.PostCommand("getSystemData", RoleData.FILENAME, i_ActiveGirl.girlID);
        info.name = data.name;
        info.roleID = i_ActiveGirl.girlID;
		info.scale = 0.27f;
		info.y = -0.3f;
		info.x = -0.55f;
		CreateVSpriteInfo(info);
		channel.Notify("hideResLoading");
	}

	/// <summary>
	/// Timer callback from ShowGirl; it turns off the collider object one second after the sprite
	/// is requested.
	/// </summary>
	public void CloseCollider()
	{
		_uiEquipSetting.animCollider.gameObject.SetActive (false);
	}

	//刷新界面信息
    private void InitGirlEquipSettingMain(ProtoUserGirl pGirl)
	{
        // Refreshes the header stats, the fight info, the slot list and the worn-row marks for
        // pGirl, and makes pGirl the remembered selection. The stat math matches InitUserInfo.
        Dictionary<string,int> i_UserPro = _roleBusiness.getAttackDefenseHPCount(pGirl.level, _protoGirlStatus);

        _nowSelectGirl = pGirl.girlID;
        int i_NowLevel = pGirl.level;
		int i_HPCount = i_UserPro["hp"];
		int i_AttackCount = i_UserPro["attack"];
		int i_DefseCount = i_UserPro["defense"];
		int i_HPEvluate = i_AttackCount * 2 + i_DefseCount * 5 + i_HPCount / 5;
        float i_NowExp = pGirl.experience;
        int i_MaxExp = ((ExpData)channel.PostCommand("getSystemData", ExpData.FILENAME,pGirl.level)).roleExp;
        float i_ExpEvluate = i_NowExp / i_MaxExp;

        _uiEquipSetting.RefreshUserInfo(i_NowLevel.ToString(), i_HPCount.ToString(), i_AttackCount.ToString(), i_DefseCount.ToString(), i_ExpEvluate, i_NowExp + "/" +i_MaxExp, i_HPEvluate);
        GirlsFightInfo (pGirl);

		// InitNowEquipList must run before nowEquipItemIdList is built, because the loop reads the
		// slot dictionary it fills.
		InitNowEquipList (pGirl);
		nowEquipItemIdList.Clear ();
		// Weapon slots mark both weapons as worn, so an item already in the other weapon slot also
		// shows as in use. For example, selected type 1 with weapons 1101 and 0 yields [1101, 0].
		if (_nowSelectEquipType <= 1) {
			for (int m = 0; m < 2; m++) {
				nowEquipItemIdList.Add (dic_EquipSettingItemList [m].i_ItemId);
			}
		} else {
			nowEquipItemIdList.Add (dic_EquipSettingItemList [_nowSelectEquipType].i_ItemId);
		}
		_uiEquipSetting.agEquipListScrollView.RefreshStateById (nowEquipItemIdList);
	}

	//创建模型
	private void CreateVSpriteInfo(VSpriteInfo pInfo)
	{
        // Stores the returned handle; later createModelToChange and action commands address the
        // sprite by it.
        combatantId = (int)_channel.PostCommand(BattleFieldCommandConst.CREATE_SPRITE_TO_SHOW_GIRL_SCENE, pInfo);
	}

	//切枪
	private void ChangeVSpriteInfo(ProtoUserGirl pGirl)
	{ 
		// Uses the same per-slot part choice as InitGirlList but sends no girl id; weapon slots
		// fall back to the other weapon when their own is empty.
		if(_nowSelectEquipType == 0)
		{
			if(pGirl.weapon1 != 0)
			{
				_channel.PostCommand("createModelToChange",combatantId, OtakuOutfitType.WEAPON, pGirl.weapon1);
			}else
			{
				_channel.PostCommand("createModelToChange",combatantId, OtakuOutfitType.WEAPON, pGirl.weapon2);	
			}
		}

		if(_nowSelectEquipType == 1)
		{
			if(pGirl.weapon2 != 0)
			{	
				_channel.PostCommand("createModelToChange",combatantId, OtakuOutfitType.WEAPON, pGirl.weapon2);
			}else
			{
				_channel.PostCommand("createModelToChange",combatantId, OtakuOutfitType.WEAPON, pGirl.weapon1);	
			}
		}

		if(_nowSelectEquipType == 2)
		{
			_channel.PostCommand("createModelToChange",combatantId, OtakuOutfitType.LEG, pGirl.outfit);
		}

		if(_nowSelectEquipType == 3)
		{
			_channel.PostCommand("createModelToChange",combatantId, OtakuOutfitType.CANON, pGirl.addons);
		}
	}

	/// <summary>
	/// Slot index to displayed item. InitNowEquipList fills keys 0 to 3, with a default item for
	/// each empty slot, so a lookup by _nowSelectEquipType in that range always finds an entry
	/// after it has run.
	/// </summary>
	Dictionary<int,EquipSettingItem> dic_EquipSettingItemList = new Dictionary<int, EquipSettingItem>();
	/// <summary>
	/// Skill ids for the two skill buttons: index 0 from the addons and index 1 from the outfit.
	/// Both reset to 1 whenever the lists are rebuilt.
	/// </summary>
	int[] skillIdList = new int[2];
	private void InitNowEquipList(ProtoUserGirl pGirl)
	{
		// Clear is required because the Add calls below throw on a key that already exists.
		dic_EquipSettingItemList.Clear();
        skillIdList[0] = 1;
        skillIdList[1] = 1;
		string s_EquipListName = string.Empty;
		string s_WeaponListName = string.Empty;
		string s_OutfitListName = string.Empty;
		string s_AddonsListName = string.Empty;

		// The weight cap is reloaded from the account level on each rebuild. Empty slots set their
		// weight to 0 below, so a previous girl's values do not carry over.
		nowEquipWeight.i_MaxWeightCount = ((ExpData)channel.PostCommand("getSystemData", ExpData.FILENAME, _userInfo.gameUserProto.level)).maxWeight;
		changeEquipWeight.i_MaxWeightCount = nowEquipWeight.i_MaxWeightCount;

		//整理武器
		if (pGirl.weapon1 != 0) {
			EquipSettingItem i_WeaponSitem = new EquipSettingItem ();
			WeaponData i_WeaponData = (WeaponData)channel.PostCommand ("getSystemData", WeaponData.FILENAME,pGirl.weapon1);
			i_WeaponSitem.i_EquipRnak = _itemArray.GetItemByID (pGirl.weapon1).Rank;
            s_EquipListName = i_WeaponData.iconID;
			i_WeaponSitem.i_ItemId = pGirl.weapon1;
			i_WeaponSitem.i_ItemAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_ItemLevel = i_WeaponData.starLevel;
			i_WeaponSitem.i_ItemPlus = i_WeaponData.additionLevel;
			i_WeaponSitem.s_ItemName = i_WeaponData.name;
			i_WeaponSitem.s_ItemIconName = i_WeaponData.iconID;
			i_WeaponSitem.i_WeaponAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_WeaponFiringRate = i_WeaponData.shootSpeed;
			i_WeaponSitem.i_WeaponType = i_WeaponData.weaponType;
			i_WeaponSitem.i_WeaponOverHeat = i_WeaponData.recoverOverHeatTime;
			// Rank 0 reads power; rank n reads the property named power plus n by reflection, so
			// rank 2 reads power2. The result is unboxed to int, so that property must hold an
			// int.
			if (i_WeaponSitem.i_EquipRnak == 0) {
				i_WeaponSitem.i_WeaponRealityBullet = i_WeaponData.power;
			} else {
				i_WeaponSitem.i_WeaponRealityBullet = (int)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_WeaponData, "power" + i_WeaponSitem.i_EquipRnak);
			}
			i_WeaponSitem.i_EnhanceLevel = i_WeaponData.enhanceLevel;
            // splusSign is passed to GetMaxUpLevel as its isPlus digit.
            i_WeaponSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_WeaponData.starLevel, i_WeaponData.splusSign, i_WeaponSitem.i_EquipRnak);
			i_WeaponSitem.i_ItemType = i_WeaponData.type;
			i_WeaponSitem.s_EquipCantant = i_WeaponData.descript;
			i_WeaponSitem.s_WeaponSkillName = i_WeaponData.buffType;
            // With no buffType, a fixed localized text is shown. Otherwise odds, type and duration
            // are joined with localized pieces: odds 20, type X and time 3 give 20, a text, X, a
            // text, 3, then a text.
            if (string.IsNullOrEmpty(i_WeaponData.buffType))
            {
                i_WeaponSitem.s_WeaponSkillContant = GameTools.ToLanguage("无攻击特效");
            }
            else {
                i_WeaponSitem.s_WeaponSkillContant = i_WeaponData.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + i_WeaponData.buffType + GameTools.ToLanguage("的效果，持续") + i_WeaponData.buffTime + GameTools.ToLanguage("秒");
            }

			// The worn weight goes to both records, so the preview starts equal to what is worn.
			i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount = i_WeaponData.weight;
			nowEquipWeight.i_Weapon1WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount;
			changeEquipWeight.i_Weapon1WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount;

			i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Weapon1;
		    i_WeaponSitem.i_MaxBreak = i_WeaponData.maxBreak;

			// Key 0 is the first weapon. The worn-id list and MainTypeClick read slots by these
			// fixed numeric keys.
			dic_EquipSettingItemList.Add (0, i_WeaponSitem);
		} else {
			EquipSettingItem i_WeaponSitem = new EquipSettingItem ();
			dic_EquipSettingItemList.Add (0, i_WeaponSitem);
			nowEquipWeight.i_Weapon1WeightCount = 0;
			changeEquipWeight.i_Weapon1WeightCount = 0;
		}
		// The second weapon mirrors the first, stored under key 1 and counted in the Weapon2
		// weight field.
		if (pGirl.weapon2 != 0) {
			EquipSettingItem i_WeaponSitem = new EquipSettingItem ();
			WeaponData i_WeaponData = (WeaponData)channel.PostCommand ("getSystemData", WeaponData.FILENAME,pGirl.weapon2);
			i_WeaponSitem.i_EquipRnak = _itemArray.GetItemByID (pGirl.weapon2).Rank;
			s_WeaponListName = i_WeaponData.iconID;
			i_WeaponSitem.i_ItemId = pGirl.weapon2;
			i_WeaponSitem.i_ItemAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_ItemLevel = i_WeaponData.starLevel;
			i_WeaponSitem.i_ItemPlus = i_WeaponData.additionLevel;
			i_WeaponSitem.s_ItemName = i_WeaponData.name;
			i_WeaponSitem.s_ItemIconName = i_WeaponData.iconID;
			i_WeaponSitem.i_WeaponAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_WeaponFiringRate = i_WeaponData.shootSpeed;
			i_WeaponSitem.i_WeaponType = i_WeaponData.weaponType;
			i_WeaponSitem.i_WeaponOverHeat = i_WeaponData.recoverOverHeatTime;
			if (i_WeaponSitem.i_EquipRnak == 0) {
				i_WeaponSitem.i_WeaponRealityBullet = i_WeaponData.power;
			} else {
				i_WeaponSitem.i_WeaponRealityBullet = (int)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_WeaponData, "power" + i_WeaponSitem.i_EquipRnak);
			}
			i_WeaponSitem.i_EnhanceLevel = i_WeaponData.enhanceLevel;
            i_WeaponSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_WeaponData.starLevel, i_WeaponData.splusSign, i_WeaponSitem.i_EquipRnak);
			i_WeaponSitem.i_ItemType = i_WeaponData.type;
			i_WeaponSitem.s_EquipCantant = i_WeaponData.descript;
            i_WeaponSitem.s_WeaponSkillName = i_WeaponData.buffType;
            if (string.IsNullOrEmpty(i_WeaponData.buffType))
            {
                i_WeaponSitem.s_WeaponSkillContant = GameTools.ToLanguage("无攻击特效");
            }
            else {
                i_WeaponSitem.s_WeaponSkillContant = i_WeaponData.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + i_WeaponData.buffType + GameTools.ToLanguage("的效果，持续") + i_WeaponData.buffTime + GameTools.ToLanguage("秒");
            }

			i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount = i_WeaponData.weight;
			nowEquipWeight.i_Weapon2WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount;
			changeEquipWeight.i_Weapon2WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount;
			i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Weapon2;
		    i_WeaponSitem.i_MaxBreak = i_WeaponData.maxBreak;
			
			dic_EquipSettingItemList.Add (1, i_WeaponSitem);
		} else {
			EquipSettingItem i_WeaponSitem = new EquipSettingItem ();
			dic_EquipSettingItemList.Add (1, i_WeaponSitem);
			nowEquipWeight.i_Weapon2WeightCount = 0;
			changeEquipWeight.i_Weapon2WeightCount = 0;
		}

		//整理盔甲
		if (pGirl.outfit != 0) {
			EquipSettingItem i_OutfitSitem = new EquipSettingItem ();
			OutfitData i_OutfitData = (OutfitData)channel.PostCommand ("getSystemData", OutfitData.FILENAME,pGirl.outfit);
			i_OutfitSitem.i_EquipRnak = _itemArray.GetItemByID (pGirl.outfit).Rank;
			s_OutfitListName = i_OutfitData.iconID;
			i_OutfitSitem.i_ItemId = pGirl.outfit;
			i_OutfitSitem.i_ItemAttackHit = 0;
			i_OutfitSitem.i_ItemLevel = i_OutfitData.starLevel;
			i_OutfitSitem.i_ItemPlus = i_OutfitData.additionLevel;
			i_OutfitSitem.s_ItemName = i_OutfitData.name;
			i_OutfitSitem.s_ItemIconName = i_OutfitData.iconID;
			i_OutfitSitem.i_OutfitLife = i_OutfitData.hp;
			i_OutfitSitem.i_OutfitDefense = i_OutfitData.defence;
			// The outfit's own skillID fills the skill fields and skillIdList[1]; the variable is
			// then reused for the passive skill chosen by rank.
			int i_OutfitSkillID = i_OutfitData.skillID;
			i_OutfitSitem.s_OutfitSkill  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).iconID;
			i_OutfitSitem.s_OutfitSkillID  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).id;
			i_OutfitSitem.s_OutfitSkillName  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).name;
			i_OutfitSitem.s_OutfitSkillContant = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).describe;
			i_OutfitSitem.i_EnhanceLevel = i_OutfitData.enhanceLevel;
            i_OutfitSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_OutfitData.starLevel, i_OutfitData.splusSign, i_OutfitSitem.i_EquipRnak);
			i_OutfitSitem.i_ItemType = i_OutfitData.type;
		    skillIdList[1] = i_OutfitSkillID;
			// Rank 0 parses passiveSkillIDs, and rank n parses the string property passiveSkillIDs
			// plus n, for example passiveSkillIDs1. int.Parse throws unless the text is a single
			// integer.
			if (i_OutfitSitem.i_EquipRnak == 0) {
				i_OutfitSkillID = int.Parse (i_OutfitData.passiveSkillIDs);
			} else {
				i_OutfitSkillID = int.Parse ((string)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_OutfitData, "passiveSkillIDs" + i_OutfitSitem.i_EquipRnak));
			}
			i_OutfitSitem.s_OutfitNormalSkillContant = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).describe;
			i_OutfitSitem.s_EquipCantant = i_OutfitData.descript;

			i_OutfitSitem.girlsEquipWeight.i_OutfitWeightCount = i_OutfitData.weight;
			nowEquipWeight.i_OutfitWeightCount = i_OutfitSitem.girlsEquipWeight.i_OutfitWeightCount;
			changeEquipWeight.i_OutfitWeightCount = i_OutfitSitem.girlsEquipWeight.i_OutfitWeightCount;
			i_OutfitSitem.type_EquipType = ProtoGirlEquipPosition.Outfit;
		    i_OutfitSitem.i_MaxBreak = i_OutfitData.maxBreak;

			dic_EquipSettingItemList.Add (2, i_OutfitSitem);
		} else {
			EquipSettingItem i_OutfitSitem = new EquipSettingItem ();
			dic_EquipSettingItemList.Add (2, i_OutfitSitem);
			nowEquipWeight.i_OutfitWeightCount = 0;
			changeEquipWeight.i_OutfitWeightCount = 0;
		}

		//整理挂件
		if (pGirl.addons != 0) {
			EquipSettingItem i_AddonsSitem = new EquipSettingItem ();
			AddonsData i_AddonsData = (AddonsData)channel.PostCommand ("getSystemData", AddonsData.FILENAME,pGirl.addons);
			i_AddonsSitem.i_EquipRnak = _itemArray.GetItemByID (pGirl.addons).Rank;
			s_AddonsListName = i_AddonsData.iconID;
			i_AddonsSitem.i_ItemId = pGirl.addons;
			i_AddonsSitem.i_ItemAttackHit = 0;
			i_AddonsSitem.i_ItemLevel = i_AddonsData.starLevel;
			i_AddonsSitem.i_ItemPlus = i_AddonsData.additionLevel;
			i_AddonsSitem.s_ItemName = i_AddonsData.name;
			i_AddonsSitem.s_ItemIconName = i_AddonsData.iconID;
			i_AddonsSitem.i_AddonsLife = i_AddonsData.hp;
			// Addons pick their skill by rank: skillID for rank 0, otherwise the int property
			// skillID plus n read by reflection.
			int i_AddonsSkillID = 0;
			if (i_AddonsSitem.i_EquipRnak == 0) {
				i_AddonsSkillID = i_AddonsData.skillID;
			} else {
				i_AddonsSkillID = (int)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_AddonsData, "skillID" + i_AddonsSitem.i_EquipRnak);
			}
			i_AddonsSitem.s_AddonsSkill  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).iconID;
			i_AddonsSitem.s_AddonsSkillID  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).id;
			i_AddonsSitem.s_AddonsSkillName  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).name;
			i_AddonsSitem.s_AddonsSkillContant  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).describe;
			i_AddonsSitem.i_EnhanceLevel = i_AddonsData.enhanceLevel;
            i_AddonsSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_AddonsData.starLevel, i_AddonsData.splusSign, i_AddonsSitem.i_EquipRnak);
			i_AddonsSitem.i_ItemType = i_AddonsData.type;
			i_AddonsSitem.s_EquipCantant = i_AddonsData.descript;
			i_AddonsSitem.s_AddonsAtriName = i_AddonsData.buffType;
            if (string.IsNullOrEmpty(i_AddonsData.buffType))
            {
                i_AddonsSitem.s_AddonsAtriContant = GameTools.ToLanguage("无攻击特效");
            }
            else
            {
                i_AddonsSitem.s_AddonsAtriContant = i_AddonsData.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + i_AddonsData.buffType + GameTools.ToLanguage("的效果，持续") + i_AddonsData.buffTime + GameTools.ToLanguage("秒");
            }

			i_AddonsSitem.girlsEquipWeight.i_AddonsWeightCount = i_AddonsData.weight;
			nowEquipWeight.i_AddonsWeightCount = i_AddonsSitem.girlsEquipWeight.i_AddonsWeightCount;
			changeEquipWeight.i_AddonsWeightCount = i_AddonsSitem.girlsEquipWeight.i_AddonsWeightCount;
			i_AddonsSitem.type_EquipType = ProtoGirlEquipPosition.Addons;
		    i_AddonsSitem.i_MaxBreak = i_AddonsData.maxBreak;
		
			dic_EquipSettingItemList.Add (3, i_AddonsSitem);
            // The addons skill goes to the first skill button.
            skillIdList[0] = i_AddonsSkillID;
		} else {
			EquipSettingItem i_AddonsSitem = new EquipSettingItem ();
			dic_EquipSettingItemList.Add (3, i_AddonsSitem);
			nowEquipWeight.i_AddonsWeightCount = 0;
			changeEquipWeight.i_AddonsWeightCount = 0;
		}

		// The girl icon list and the name label are rebuilt on every slot refresh.
		RefreshGirlIconList ();

		// Icon names of the worn items, in slot order, plus the slot dictionary feed the summary
		// view.
		_uiEquipSetting.RefreshNowEquipList(s_EquipListName,s_WeaponListName,s_OutfitListName,s_AddonsListName,dic_EquipSettingItemList);
	}
	/// <summary>
	/// Returns the per-girl equipment map for girl ids 1 to 5 and null for any other id;
	/// AGIconClick indexes the result directly.
	/// </summary>
	private Dictionary<ProtoGirlEquipPosition,int> GirlEquipById(int i_GirlID)
	{
		switch(i_GirlID)
		{
		    case 1:
			    return _girlArray.AG01Equipments;
		    case 2:
			    return _girlArray.AG02Equipments;
		    case 3:
			    return _girlArray.AG03Equipments;
            case 4:
                return _girlArray.AG04Equipments;
            case 5:
                return _girlArray.AG05Equipments;
		    default:
			    return null;
		}
	}
	//排序规则
	public List<EquipSettingItem> SortList(List<EquipSettingItem> _equipItemList)
	{
		// Groups items by star level into five dictionaries keyed by item id, then emits level 5
		// down to 1. A repeated id within a level keeps the later item, and items with a level
		// outside 1 to 5 are left out, including blank rows whose level stays 0. For example,
		// levels 2, 5, 2 (same id as the first) and 0 give the level 5 item, then one level 2
		// item.
		List<EquipSettingItem> _SortEquipItemList = new List<EquipSettingItem>();
		Dictionary<int, Dictionary<int, EquipSettingItem>> dic_SortRankList = new Dictionary<int, Dictionary<int, EquipSettingItem>>();

		Dictionary<int, EquipSettingItem> dic_SortRank1 = new Dictionary<int, EquipSettingItem>();
		Dictionary<int, EquipSettingItem> dic_SortRank2 = new Dictionary<int, EquipSettingItem>();
		Dictionary<int, EquipSettingItem> dic_SortRank3 = new Dictionary<int, EquipSettingItem>();
		Dictionary<int, EquipSettingItem> dic_SortRank4 = new Dictionary<int, EquipSettingItem>();
		Dictionary<int, EquipSettingItem> dic_SortRank5 = new Dictionary<int, EquipSettingItem>();

		for(int i = 0; i < _equipItemList.Count; i++)
		{
			if(_equipItemList[i].i_ItemLevel == 1)
			{
				if(!dic_SortRank1.ContainsKey(_equipItemList[i].i_ItemId))
				{
					dic_SortRank1.Add(_equipItemList[i].i_ItemId,_equipItemList[i]);
				}else
				{
					dic_SortRank1[_equipItemList[i].i_ItemId] = _equipItemList[i];
				}
			}
			if(_equipItemList[i].i_ItemLevel == 2)
			{
				if(!dic_SortRank2.ContainsKey(_equipItemList[i].i_ItemId))
				{
					dic_SortRank2.Add(_equipItemList[i].i_ItemId,_equipItemList[i]);
				}else
				{
					dic_SortRank2[_equipItemList[i].i_ItemId] = _equipItemList[i];
				}
			}
			if(_equipItemList[i].i_ItemLevel == 3)
			{
				if(!dic_SortRank3.ContainsKey(_equipItemList[i].i_ItemId))
				{
					dic_SortRank3.Add(_equipItemList[i].i_ItemId,_equipItemList[i]);
				}else
				{
					dic_SortRank3[_equipItemList[i].i_ItemId] = _equipItemList[i];
				}
			}
			if(_equipItemList[i].i_ItemLevel == 4)
			{
				if(!dic_SortRank4.ContainsKey(_equipItemList[i].i_ItemId))
				{
					dic_SortRank4.Add(_equipItemList[i].i_ItemId,_equipItemList[i]);
				}else
				{
					dic_SortRank4[_equipItemList[i].i_ItemId] = _equipItemList[i];
				}
			}
			if(_equipItemList[i].i_ItemLevel == 5)
			{
				if(!dic_SortRank5.ContainsKey(_equipItemList[i].i_ItemId))
				{
					dic_SortRank5.Add(_equipItemList[i].i_ItemId,_equipItemList[i]);
				}else
				{
					dic_SortRank5[_equipItemList[i].i_ItemId] = _equipItemList[i];
				}
			}
		}

		dic_SortRankList.Add (1, dic_SortRank1);
		dic_SortRankList.Add (2, dic_SortRank2);
		dic_SortRankList.Add (3, dic_SortRank3);
		dic_SortRankList.Add (4, dic_SortRank4);
		dic_SortRankList.Add (5, dic_SortRank5);

		// The descending loop puts the highest star level first; within a level, rows come in the
		// dictionary's enumeration order.
		for (int i_SortRank = 5; i_SortRank > 0; i_SortRank--) {
			foreach (KeyValuePair<int, EquipSettingItem> item in dic_SortRankList[i_SortRank]) {
				_SortEquipItemList.Add(item.Value);
			}
		}
		return _SortEquipItemList;
	}
	//0为一枪，1为二枪，2为盔甲，3为挂件
	private List<ProtoUserItem> EquipTypeById(int i_EquipIndex)
	{
		// Builds the candidate list for a slot index. Both weapon slots share the full weapon list
		// from tab 0, and outfits and addons are filtered by girl type for girls 1 to 3. Other
		// girls, and indexes outside 0 to 3, get an empty list.
		List<ProtoUserItem> pItemList = new List<ProtoUserItem>();
		switch(i_EquipIndex)
		{
		    case 0:
			    pItemList = EquipTypeByTab(0);
			    return pItemList;
		    case 1:
			    pItemList = EquipTypeByTab(0);
			    return pItemList;
		    case 2:
			    pItemList.Clear();
			    if(_nowSelectGirl == 1)
			    {
				    // GetOutfitByType is called again on each loop test and on each read, so it
				    // must return the same list every time.
				    for(int i = 0;i < _itemArray.GetOutfitByType(1).Count;i++)
				    {
					    pItemList.Add(_itemArray.GetOutfitByType(1)[i]);
				    }
			    }
			    if(_nowSelectGirl == 2)
			    {
				    for(int i = 0;i < _itemArray.GetOutfitByType(2).Count;i++)
				    {
					    pItemList.Add(_itemArray.GetOutfitByType(2)[i]);
				    }
			    }
			    if(_nowSelectGirl == 3)
			    {
				    for(int i = 0;i < _itemArray.GetOutfitByType(3).Count;i++)
				    {
					    pItemList.Add(_itemArray.GetOutfitByType(3)[i]);
				    }
			    }
			    return pItemList;
		    case 3:
			    pItemList.Clear();
			    if(_nowSelectGirl == 1)
			    {
				    for(int i = 0;i < _itemArray.GetAddonsByType(1).Count;i++)
				    {
					    pItemList.Add(_itemArray.GetAddonsByType(1)[i]);
				    }
			    }
			    if(_nowSelectGirl == 2)
			    {
				    for(int i = 0;i < _itemArray.GetAddonsByType(2).Count;i++)
				    {
					    pItemList.Add(_itemArray.GetAddonsByType(2)[i]);
				    }
			    }
			    if(_nowSelectGirl == 3)
			    {
				    for(int i = 0;i < _itemArray.GetAddonsByType(3).Count;i++)
				    {
					    pItemList.Add(_itemArray.GetAddonsByType(3)[i]);
				    }
			    }
			    return pItemList;
		}
		return pItemList;
	}
	//武器筛选
	private List<ProtoUserItem> EquipTypeByTab(int i_EquipIndex)
	{
		// Tab 0 merges weapon types 1 to 4 with one girl-specific type, tabs 1 to 4 return that
		// single type, and tab 5 returns only the girl-specific type. Girls 1 to 4 map to types 5
		// to 8, so girl 3 on tab 0 gets types 1, 2, 3, 4 and 7.
		List<ProtoUserItem> pItemList = new List<ProtoUserItem>();
		switch(i_EquipIndex)
		{
		    case 0:
			    for(int i = 0;i < _itemArray.GetWeaponByType(1).Count;i++)
			    {
				    pItemList.Add(_itemArray.GetWeaponByType(1)[i]);
			    }
			    for(int i = 0;i < _itemArray.GetWeaponByType(2).Count;i++)
			    {
				    pItemList.Add(_itemArray.GetWeaponByType(2)[i]);
			    }
			    for(int i = 0;i < _itemArray.GetWeaponByType(3).Count;i++)
			    {
				    pItemList.Add(_itemArray.GetWeaponByType(3)[i]);
			    }
			    for(int i = 0;i < _itemArray.GetWeaponByType(4).Count;i++)
			    {
				    pItemList.Add(_itemArray.GetWeaponByType(4)[i]);
			    }
			    if(_nowSelectGirl == 1)
			    {
				    for(int i = 0;i < _itemArray.GetWeaponByType(5).Count;i++)
				    {
					    pItemList.Add(_itemArray.GetWeaponByType(5)[i]);
				    }
			    }
			    if(_nowSelectGirl == 2)
			    {
					for(int i = 0;i < _itemArray.GetWeaponByType(6).Count;i++)
					{
						pItemList.Add(_itemArray.GetWeaponByType(6)[i]);
					}
			    }
			    if(_nowSelectGirl == 3)
			    {
					for(int i = 0;i < _itemArray.GetWeaponByType(7).Count;i++)
					{
						pItemList.Add(_itemArray.GetWeaponByType(7)[i]);
					}
			    }
			    if(_nowSelectGirl == 4)
			    {
					for(int i = 0;i < _itemArray.GetWeaponByType(8).Count;i++)
					{
						pItemList.Add(_itemArray.GetWeaponByType(8)[i]);
					}
			    }
			    break;
		    case 1:
			    pItemList = _itemArray.GetWeaponByType(1);
			    break;
		    case 2:
			    pItemList = _itemArray.GetWeaponByType(2);
			    break;
		    case 3:
			    pItemList = _itemArray.GetWeaponByType(3);
			    break;
		    case 4:
			    pItemList = _itemArray.GetWeaponByType(4);
			    break;
		    // For tab 5, a selected girl outside 1 to 4 leaves the empty list created above.
		    case 5:
			    if(_nowSelectGirl == 1)
			    {
				    pItemList = _itemArray.GetWeaponByType(5);
			    }
			    if(_nowSelectGirl == 2)
			    {
				    pItemList = _itemArray.GetWeaponByType(6);
			    }
			    if(_nowSelectGirl == 3)
			    {
				    pItemList = _itemArray.GetWeaponByType(7);
			    }
			    if(_nowSelectGirl == 4)
			    {
				    pItemList = _itemArray.GetWeaponByType(8);
			    }
			    break;
		}

		return pItemList;
	}

	/// <summary>
	/// Last sorted candidate list. SetProperty shows its first row and EquipConsolidateBack
	/// searches it, so it has to match the rows the list view shows.
	/// </summary>
	List<EquipSettingItem> saveEquipSettingList = new List<EquipSettingItem> ();
	//item排序
	private List<EquipSettingItem> EquipSettingItemList(List<ProtoUserItem> equipItemList,int FileConstIndex)
	{
		// Turns owned items into display rows for one data file, chosen by FileConstIndex:
		// weapons, outfits or addons. Skill ids reset to 1 and are overwritten by each outfit or
		// addons row, so after the loop they hold the last row's skills. The rows are sorted by
		// SortList and kept in saveEquipSettingList.
		saveEquipSettingList.Clear ();
        skillIdList[0] = 1;
        skillIdList[1] = 1;
		List<EquipSettingItem> pItemList = new List<EquipSettingItem> ();
		for (int i = 0; i < equipItemList.Count; i++) {
			EquipSettingItem i_WeaponSitem = new EquipSettingItem ();

			i_WeaponSitem.i_ItemId = equipItemList [i].itemID;
			// Weapon rows are filled only for a nonzero id; an id-0 row stays blank at level 0,
			// and SortList drops it.
			if (FileConstIndex == WeaponData.FILENAME && equipItemList [i].itemID != 0) {
				i_WeaponSitem.i_EquipRnak = _itemArray.GetItemByID (equipItemList [i].itemID).Rank;
				WeaponData i_WeaponData = (WeaponData)channel.PostCommand ("getSystemData", FileConstIndex, equipItemList [i].itemID);
				
				i_WeaponSitem.i_ItemAttackHit = i_WeaponData.attack;
				i_WeaponSitem.i_ItemLevel = i_WeaponData.starLevel;
				i_WeaponSitem.i_ItemPlus = i_WeaponData.additionLevel;
				i_WeaponSitem.s_ItemName = i_WeaponData.name;
				i_WeaponSitem.s_ItemIconName = i_WeaponData.iconID;
				i_WeaponSitem.i_WeaponAttackHit = i_WeaponData.attack;
				i_WeaponSitem.i_WeaponFiringRate = i_WeaponData.shootSpeed;
				i_WeaponSitem.i_WeaponType = i_WeaponData.weaponType;
				i_WeaponSitem.i_WeaponOverHeat = i_WeaponData.recoverOverHeatTime;
				if (i_WeaponSitem.i_EquipRnak == 0) {
					i_WeaponSitem.i_WeaponRealityBullet = i_WeaponData.power;
				} else {
					i_WeaponSitem.i_WeaponRealityBullet = (int)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_WeaponData, "power" + i_WeaponSitem.i_EquipRnak);
				}
				i_WeaponSitem.i_EnhanceLevel = i_WeaponData.enhanceLevel;
                i_WeaponSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_WeaponData.starLevel, i_WeaponData.splusSign, i_WeaponSitem.i_EquipRnak);
				i_WeaponSitem.i_ItemType = i_WeaponData.type;
				i_WeaponSitem.s_EquipCantant = i_WeaponData.descript;
				i_WeaponSitem.s_WeaponSkillName = i_WeaponData.buffType;
                if (string.IsNullOrEmpty(i_WeaponData.buffType))
                {
                    i_WeaponSitem.s_WeaponSkillContant = GameTools.ToLanguage("无攻击特效");
                }
                else
                {
                    i_WeaponSitem.s_WeaponSkillContant = i_WeaponData.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + i_WeaponData.buffType + GameTools.ToLanguage("的效果，持续") + i_WeaponData.buffTime + GameTools.ToLanguage("秒");
                }
				// The selected slot decides which weight field and equip position the row carries.
				// Each row also overwrites changeEquipWeight, so after the loop it holds the last
				// row's weight for that slot.
				if(_nowSelectEquipType == 0)
				{
					i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount = i_WeaponData.weight;
					changeEquipWeight.i_Weapon1WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount;
					i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Weapon1;
				}
				if(_nowSelectEquipType == 1)
				{
					i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount = i_WeaponData.weight;
					changeEquipWeight.i_Weapon2WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount;
					i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Weapon2;
				}
				i_WeaponSitem.i_MaxBreak = i_WeaponData.maxBreak;
			}
			// Outfit rows get attack 0 even for id 0, and the rest of the row is filled only for a
			// real item.
			if (FileConstIndex == OutfitData.FILENAME) {
				i_WeaponSitem.i_ItemAttackHit = 0;
				if (equipItemList [i].itemID != 0) {
					i_WeaponSitem.i_EquipRnak = _itemArray.GetItemByID (equipItemList [i].itemID).Rank;
					OutfitData i_OutfitData = (OutfitData)channel.PostCommand ("getSystemData", FileConstIndex, equipItemList [i].itemID);
					i_WeaponSitem.i_ItemLevel = i_OutfitData.starLevel;
					i_WeaponSitem.i_ItemPlus = i_OutfitData.additionLevel;
					i_WeaponSitem.s_ItemName = i_OutfitData.name;
					i_WeaponSitem.s_ItemIconName = i_OutfitData.iconID;
					i_WeaponSitem.i_OutfitLife = i_OutfitData.hp;
					i_WeaponSitem.i_OutfitDefense = i_OutfitData.defence;
					int i_OutfitSkillID = 0;
					i_OutfitSkillID = i_OutfitData.skillID;
					i_WeaponSitem.s_OutfitSkill  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).iconID;
					i_WeaponSitem.s_OutfitSkillID  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).id;
					i_WeaponSitem.s_OutfitSkillName  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).name;
					i_WeaponSitem.s_OutfitSkillContant = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).describe;
					i_WeaponSitem.i_EnhanceLevel = i_OutfitData.enhanceLevel;
                    i_WeaponSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_OutfitData.starLevel, i_OutfitData.splusSign, i_WeaponSitem.i_EquipRnak);
					i_WeaponSitem.i_ItemType = i_OutfitData.type;
					skillIdList[1] = i_OutfitSkillID;
					if (i_WeaponSitem.i_EquipRnak == 0) {
						i_OutfitSkillID = int.Parse (i_OutfitData.passiveSkillIDs);
					} else {
						i_OutfitSkillID = int.Parse ((string)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_OutfitData, "passiveSkillIDs" + i_WeaponSitem.i_EquipRnak));
					}
					i_WeaponSitem.s_OutfitNormalSkillContant = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).describe;
					i_WeaponSitem.s_EquipCantant = i_OutfitData.descript;
					// The weight comes from a second lookup of the same outfit row.
					i_WeaponSitem.girlsEquipWeight.i_OutfitWeightCount = ((OutfitData)channel.PostCommand ("getSystemData", OutfitData.FILENAME,equipItemList [i].itemID)).weight;
					changeEquipWeight.i_OutfitWeightCount = i_WeaponSitem.girlsEquipWeight.i_OutfitWeightCount;
					i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Outfit;
					i_WeaponSitem.i_MaxBreak = i_OutfitData.maxBreak;
				}
			}
			// Addons rows follow the outfit pattern; rank picks the skill property, and the addons
			// skill ends up in skillIdList[0].
			if (FileConstIndex == AddonsData.FILENAME) {
				i_WeaponSitem.i_ItemAttackHit = 0;
				if (equipItemList [i].itemID != 0) {
					i_WeaponSitem.i_EquipRnak = _itemArray.GetItemByID (equipItemList [i].itemID).Rank;
					AddonsData i_AddonsData = (AddonsData)channel.PostCommand ("getSystemData", FileConstIndex, equipItemList [i].itemID);
					i_WeaponSitem.i_ItemLevel = i_AddonsData.starLevel;
					i_WeaponSitem.i_ItemPlus = i_AddonsData.additionLevel;
					i_WeaponSitem.s_ItemName = i_AddonsData.name;
					i_WeaponSitem.s_ItemIconName = i_AddonsData.iconID;
					i_WeaponSitem.i_AddonsLife = i_AddonsData.hp;
					int i_AddonsSkillID = 0;
					if (i_WeaponSitem.i_EquipRnak == 0) {
						i_AddonsSkillID = i_AddonsData.skillID;
					} else {
						i_AddonsSkillID = (int)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_AddonsData, "skillID" + i_WeaponSitem.i_EquipRnak);
					}
					i_WeaponSitem.s_AddonsSkill  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).iconID;
					i_WeaponSitem.s_AddonsSkillID  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).id;
					i_WeaponSitem.s_AddonsSkillName  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).name;
					i_WeaponSitem.s_AddonsSkillContant  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).describe;
					i_WeaponSitem.i_EnhanceLevel = i_AddonsData.enhanceLevel;
                    i_WeaponSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_AddonsData.starLevel, i_AddonsData.splusSign, i_WeaponSitem.i_EquipRnak);
					i_WeaponSitem.i_ItemType = i_AddonsData.type;
					i_WeaponSitem.s_EquipCantant = i_AddonsData.descript;
					i_WeaponSitem.s_AddonsAtriName = i_AddonsData.buffType;
                    if (string.IsNullOrEmpty(i_AddonsData.buffType))
                    {
                        i_WeaponSitem.s_AddonsAtriContant = GameTools.ToLanguage("无攻击特效");
                    }
                    else {
                        i_WeaponSitem.s_AddonsAtriContant = i_AddonsData.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + i_AddonsData.buffType + GameTools.ToLanguage("的效果，持续") + i_AddonsData.buffTime + GameTools.ToLanguage("秒");
                    }
					i_WeaponSitem.girlsEquipWeight.i_AddonsWeightCount = ((AddonsData)channel.PostCommand ("getSystemData", AddonsData.FILENAME,equipItemList [i].itemID)).weight;
					changeEquipWeight.i_AddonsWeightCount = i_WeaponSitem.girlsEquipWeight.i_AddonsWeightCount;
					i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Addons;
					i_WeaponSitem.i_MaxBreak = i_AddonsData.maxBreak;

					skillIdList[0] = i_AddonsSkillID;
				}
			}
			pItemList.Add (i_WeaponSitem);
		}

		saveEquipSettingList = SortList (pItemList);

        return saveEquipSettingList;
	}
	/// <summary>
	/// Weapon-only variant used by the weapon sub-tabs. It does not reset skillIdList, and it reads
	/// WeaponData and the item rank for every id, including 0.
	/// </summary>
	private List<EquipSettingItem> EquipSettingItemList(List<ProtoUserItem> equipItemList)
	{
		saveEquipSettingList.Clear ();
		List<EquipSettingItem> pItemList = new List<EquipSettingItem> ();
		for (int i = 0; i < equipItemList.Count; i++) {
			EquipSettingItem i_WeaponSitem = new EquipSettingItem ();
			WeaponData i_WeaponData = (WeaponData)channel.PostCommand ("getSystemData", WeaponData.FILENAME,equipItemList [i].itemID);
			i_WeaponSitem.i_ItemId = equipItemList [i].itemID;
			i_WeaponSitem.i_EquipRnak = _itemArray.GetItemByID (equipItemList [i].itemID).Rank;
			i_WeaponSitem.i_ItemAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_ItemLevel = i_WeaponData.starLevel;
			i_WeaponSitem.i_ItemPlus = i_WeaponData.additionLevel;
			i_WeaponSitem.s_ItemName = i_WeaponData.name;
			i_WeaponSitem.s_ItemIconName = i_WeaponData.iconID;
			i_WeaponSitem.i_WeaponAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_WeaponFiringRate = i_WeaponData.shootSpeed;
			i_WeaponSitem.i_WeaponType = i_WeaponData.weaponType;
			i_WeaponSitem.i_WeaponOverHeat = i_WeaponData.recoverOverHeatTime;
			if (i_WeaponSitem.i_EquipRnak == 0) {
				i_WeaponSitem.i_WeaponRealityBullet = i_WeaponData.power;
			} else {
				i_WeaponSitem.i_WeaponRealityBullet = (int)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_WeaponData, "power" + i_WeaponSitem.i_EquipRnak);
			}
			i_WeaponSitem.i_EnhanceLevel = i_WeaponData.enhanceLevel;
            i_WeaponSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_WeaponData.starLevel, i_WeaponData.splusSign, i_WeaponSitem.i_EquipRnak);
			i_WeaponSitem.i_ItemType = i_WeaponData.type;
			i_WeaponSitem.s_EquipCantant = i_WeaponData.descript;
			i_WeaponSitem.s_WeaponSkillName = i_WeaponData.buffType;
            if (string.IsNullOrEmpty(i_WeaponData.buffType))
            {
                i_WeaponSitem.s_WeaponSkillContant = GameTools.ToLanguage("无攻击特效");
            }
            else
            {
                i_WeaponSitem.s_WeaponSkillContant = i_WeaponData.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + i_WeaponData.buffType + GameTools.ToLanguage("的效果，持续") + i_WeaponData.buffTime + GameTools.ToLanguage("秒");
            }
			// When the selected slot is 2 or 3, the row keeps the default weight and equip
			// position.
			if(_nowSelectEquipType == 0)
			{
				i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount = i_WeaponData.weight;
				changeEquipWeight.i_Weapon1WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount;
				i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Weapon1;
			}
			if(_nowSelectEquipType == 1)
			{
				i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount = i_WeaponData.weight;
				changeEquipWeight.i_Weapon2WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount;
				i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Weapon2;
			}
			i_WeaponSitem.i_MaxBreak = i_WeaponData.maxBreak;
			pItemList.Add (i_WeaponSitem);
		}

		saveEquipSettingList = SortList (pItemList);

		return saveEquipSettingList;
	}
	/// <summary>
	/// Maps types 1 to 4 to their localized labels and any other value to a localized default.
	/// </summary>
	private string GetUserType(int type)
	{
		switch(type)
		{
		    case 1:
				return GameTools.ToLanguage("平衡型");
			case 2:
				return GameTools.ToLanguage("悬浮型");
			case 3:
				return GameTools.ToLanguage("重装型");
			case 4:
			return GameTools.ToLanguage("近战型");
		    default:
			return GameTools.ToLanguage("通用");
		}
	}
	//切换装备
	private void SetEquipToVspriteInfo(int i_EquipId,int pOtakuOutfitType,int i_GirlId)
	{
		// Swaps one part of the preview sprite: pOtakuOutfitType picks the part, and combatantId
		// must already be set by ShowGirl.
		_channel.PostCommand ("createModelToChange",combatantId, pOtakuOutfitType, i_EquipId,i_GirlId);
	}
    /// <summary>
    /// Sprite description used by ShowGirl, which replaces it with a new instance on each call.
    /// </summary>
    VSpriteInfo info = new VSpriteInfo ();

	//切换AG刷新信息
	private void RefreshGirlIconList()
	{
		// Builds head-icon entries for the roster, fills their unlock hints, marks owned girls and
		// sets the name label from _nowSelectGirl.
		ProtoUserGirl i_ActiveGirl = _girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]);
		Dictionary<int, RoleData> dic_RoleDataList = (Dictionary<int, RoleData>)channel.PostCommand ("getSystemDataList", RoleData.FILENAME);
		Dictionary<int, GirlItem> dic_GirlItemList = new Dictionary<int, GirlItem> ();
		int i_GirlCount = 0;
		// The counter rises for every role row, not only type 0, so the loop stops after the first
		// three rows, and only type 0 rows among them become icons.
		foreach (KeyValuePair<int,RoleData> pair in dic_RoleDataList) {
			if(pair.Value.type == 0)
			{
				GirlItem i_girlItem = new GirlItem ();
				i_girlItem.i_GirlId = pair.Value.id;
				i_girlItem.s_GirlHeadIcon = pair.Value.headIconID;
				dic_GirlItemList.Add (i_girlItem.i_GirlId, i_girlItem);
			}
			i_GirlCount++;
			if(i_GirlCount >= 3)
			{
				break;
			}
		}
		// These writes need icons with ids 1, 2 and 3, since a missing key throws. Each hint joins
		// a localized prefix with a stage, such as 2 followed by -3.
		dic_GirlItemList [1].s_GirlGetSetpContant = GameTools.ToLanguage("通关") + 1 + "-1";
		dic_GirlItemList [2].s_GirlGetSetpContant = GameTools.ToLanguage("通关") + 2 + "-3";
		dic_GirlItemList [3].s_GirlGetSetpContant = GameTools.ToLanguage("通关") + 3 + "-4";

		List<int> pLockGetirlList = new List<int> ();
		List<int> pGetGirlIdList = _girlArray.GetGirlIDs ();

		// Each owned girl id needs an icon entry; state 1 marks her as owned, and the same ids are
		// passed to RefreshGirlList.
		for (int i = 0; i < pGetGirlIdList.Count; i++) {
			RoleData i_RoleData = (RoleData)channel.PostCommand ("getSystemData", RoleData.FILENAME,pGetGirlIdList [i]);
			int i_GetGirlId = pGetGirlIdList [i];
			dic_GirlItemList [i_GetGirlId].i_GirlEquipState = 1;
			pLockGetirlList.Add (pGetGirlIdList [i]);
		}
		RoleData i_NowRoleData = (RoleData)channel.PostCommand ("getSystemData", RoleData.FILENAME,_nowSelectGirl);
		// The label shows the resourceID, a dash and the name.
		_uiEquipSetting.GirlNameLabel.text = i_NowRoleData.resourceID + "-" + i_NowRoleData.name;
		_uiEquipSetting.RefreshGirlList(dic_GirlItemList,i_ActiveGirl.girlID,pLockGetirlList);
	}
	//文本
	public void SetTypewriterEffct(UILabel pLabel)
	{
		// Adds the typewriter component once with keepFullDimensions set; on later calls it
		// restarts the existing component so the text plays again. The instance created on this
		// line is replaced in both branches.
		TypewriterEffect i_TypewriterEffect = new TypewriterEffect ();
		if (pLabel.gameObject.GetComponent<TypewriterEffect> () == null) {
			i_TypewriterEffect = pLabel.gameObject.AddComponent<TypewriterEffect> ();
			i_TypewriterEffect.keepFullDimensions = true;
		} else {
			i_TypewriterEffect = pLabel.gameObject.GetComponent<TypewriterEffect> ();
			i_TypewriterEffect.ResetToBeginning();
		}
	}

	/// <summary>
	/// Subscribes handlers on the tabs, girl icons, buttons and skill icons, and InitGoon calls it
	/// once. The += handlers would add up if it ran again, while the slot-entry button uses =,
	/// which replaces any earlier handler.
	/// </summary>
	private void ClickEvent()
	{
		for (int i = 0; i < _uiEquipSetting.mainTypeTableList.Count; i++) {
			UIEventListener.Get (_uiEquipSetting.mainTypeTableList [i].gameObject).onClick += MainTypeClick;
		}
		for (int i = 0; i < _uiEquipSetting.agScrollView.GetIconItemList().Count; i++) {
			UIEventListener.Get (_uiEquipSetting.agScrollView.GetIconItemList () [i].gameObject).onClick += AGIconClick;
		}
		for (int i = 0; i < _uiEquipSetting.equipTypeTabList.Count; i++) {
			UIEventListener.Get (_uiEquipSetting.equipTypeTabList [i].gameObject).onClick += EquipSettingTabClick;
		}
		UIEventListener.Get (_uiEquipSetting.btn_BackToEquipSettingMain).onClick += BackEquipSettingMain;
		UIEventListener.Get (_uiEquipSetting.btn_GirlsLevelUp).onClick += GirlsLevelUpClick;
		UIEventListener.Get (_uiEquipSetting.btn_EquipSlotEnter).onClick = EquipToSlot;
        UIEventListener.Get(_uiEquipSetting.btn_FightInfoBackToEquipSettingMain).onClick += ShowGirlsFightInfoBack;
        UIEventListener.Get(_uiEquipSetting.btn_ShowFightInfo).onClick += ShowGirlsFightInfo;
        // Skill icons are optional; each handler is added only if the list has that many entries.
        if (_uiEquipSetting.skillList.Count > 0)
        {
            UIEventListener.Get(_uiEquipSetting.skillList[0]).onPress += ClickSkillFirst;
        }
        if (_uiEquipSetting.skillList.Count > 1)
        {
            UIEventListener.Get(_uiEquipSetting.skillList[1]).onPress += ClickSkillSecond;
        }
        UIEventListener.Get(_uiEquipSetting.btn_BackToFightView.gameObject).onClick += ClickBackToFightView;
        UIEventListener.Get(_uiEquipSetting.btn_BacktoMainpage.gameObject).onClick += ClickBackToMainPage;
	}

    /// <summary>
    /// Shows the loading overlay, removes this module, shows the main view again and switches to
    /// the ready-fight module.
    /// </summary>
    public void ClickBackToFightView(GameObject go)
    {
        SoundManager.PlaySound(4115);
        channel.Notify("showResLoading");
        channel.PostCommand(CommandName.ModuleRemove, ModuleConst.MODULE_EQUIP_SETTING);
        channel.Notify(NotifyName.HideMain, false);
        channel.Notify("changeModule", ModuleConst.MODULE_READY_FIGHT);
    }

    /// <summary>
    /// Runs on every onPress event whatever isPress is, and shows the tip for the addons skill id.
    /// </summary>
    public void ClickSkillFirst(GameObject go,bool isPress)
    {
        _channel.PostCommand("ShowItemTip", skillIdList[0], true);
    }

    /// <summary>
    /// Same as the first skill icon, but for the outfit skill id in skillIdList[1].
    /// </summary>
    public void ClickSkillSecond(GameObject go, bool isPress)
    {
        _channel.PostCommand("ShowItemTip", skillIdList[1], true);
    }
    
    /// <summary>
    /// Acts only while the fight info is shown. It stops the pending back-button timer, closes the
    /// level-up module, scales the main view back in and the info view out, and shows the main page
    /// button unless the fight view is open.
    /// </summary>
    public void ShowGirlsFightInfoBack(GameObject go)
    {
        SoundManager.PlaySound(4115);
        if (isShowFightInfo)
        {
            isShowFightInfo = false;
            TimerUtil.StopInterval(TimerCountShowBtnFightInfoBack);
            channel.PostCommand(CommandName.ModuleRemove, ModuleConst.MODULE_GIRL_LEVELUP);
            TweenManager.To(_uiEquipSetting.mainEquipType.gameObject, 0.5f, 0.2f, new Dictionary<string, float>() { { "scaleY", 1f }, { "scaleX", 1f } });
            TweenManager.Move(_uiEquipSetting.GirlsFightInfoView.gameObject, 0.5f, 0.2f, new Dictionary<string, float>() { { "scaleY", 1f }, { "scaleX", 1f } }, new Dictionary<string, float>() { { "scaleY", 0f }, { "scaleX", 0f } });
            _uiEquipSetting.btn_FightInfoBackToEquipSettingMain.gameObject.SetActive(false);
            if (!_uiEquipSetting.fightView.activeSelf)
            {
                _uiEquipSetting.btn_BacktoMainpage.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// True while the fight info panel is shown; both toggle handlers and GirlsLevelUpClick test
    /// and reset it.
    /// </summary>
    public bool isShowFightInfo;
    /// <summary>
    /// Opens the info panel when it is not already shown: it tweens the panel in while shrinking
    /// the main view and pushes _GirlsFightInfo. After one second, the back button appears and the
    /// main page button hides.
    /// </summary>
    public void ShowGirlsFightInfo(GameObject go)
    {
        channel.PostCommand(CommandName.ModuleRemove, ModuleConst.MODULE_GIRL_LEVELUP);
        if (!isShowFightInfo)
        {
            _uiEquipSetting.GirlsFightInfoView.gameObject.SetActive(true);
            SoundManager.PlaySound(4120);
            _uiEquipSetting.btn_FightInfoBackToEquipSettingMain.gameObject.SetActive(false);
            TweenManager.To(_uiEquipSetting.mainEquipType.gameObject, 0.5f, 0.2f, new Dictionary<string, float>() { { "scaleY", 0f }, { "scaleX", 0f } });
            TweenManager.Move(_uiEquipSetting.GirlsFightInfoView.gameObject, 0.5f, 0.2f, new Dictionary<string, float>() { { "scaleY", 0f }, { "scaleX", 0f } }, new Dictionary<string, float>() { { "scaleY", 1f }, { "scaleX", 1f } });
            isShowFightInfo = true;
            TimerUtil.SetTimeout(TimerCountShowBtnFightInfoBack, 1f);
            _uiEquipSetting.girlsFightInfo.SetFightInfo(_GirlsFightInfo);
        }
    }

    /// <summary>
    /// Timeout callback from ShowGirlsFightInfo that swaps the main page button for the info
    /// panel's back button.
    /// </summary>
    public void TimerCountShowBtnFightInfoBack()
    {
        _uiEquipSetting.btn_FightInfoBackToEquipSettingMain.gameObject.SetActive(true);
        _uiEquipSetting.btn_BacktoMainpage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles a slot tab. It resets the weight bar to the worn values, records the slot, builds
    /// and shows the candidate list and wires new rows. It then shows the worn item's details, or
    /// the first candidate when the slot is empty.
    /// </summary>
    public void MainTypeClick(GameObject go)
	{
        _uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().EnableAll();
        _uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().userEquipWeight.gameObject.SetActive(true);
        _uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().userEquipWeight.InitEquipWeight(nowEquipWeight, false);
		int i_SelectIndex = 0;
		// The index is the tab's position in mainTypeTableList; an object not in the list leaves
		// 0, the first weapon slot.
		for (int i = 0; i < _uiEquipSetting.mainTypeTableList.Count; i++) {
			if (go == _uiEquipSetting.mainTypeTableList [i]) {
				i_SelectIndex = i;
			}
		}

		_nowSelectEquipType = i_SelectIndex;
		
		// Maps the slot to the data file used to read rows; index 4 passes 4 through.
		int i_TypeTab = 0;
		if(i_SelectIndex == 0)
		{
			i_TypeTab = WeaponData.FILENAME;
		}
		if (i_SelectIndex == 1) {
			i_TypeTab = WeaponData.FILENAME;
		}
		if (i_SelectIndex == 2) {
			i_TypeTab = OutfitData.FILENAME;
		}
		if (i_SelectIndex == 3) {
			i_TypeTab = AddonsData.FILENAME;
		}
		if (i_SelectIndex == 4) {
			i_TypeTab = 4;
		}

		nowEquipItemIdList.Clear ();
		if (_nowSelectEquipType <= 1) {
			for (int m = 0; m < 2; m++) {
				nowEquipItemIdList.Add (dic_EquipSettingItemList [m].i_ItemId);
			}
		} else {
			nowEquipItemIdList.Add (dic_EquipSettingItemList [_nowSelectEquipType].i_ItemId);
		}
		_uiEquipSetting.RefreshEquipItemList(EquipSettingItemList(EquipTypeById(_nowSelectEquipType),i_TypeTab),nowEquipItemIdList);

		//ScrollView单击
		EquipListScrollView i_EquipListGridProperty = _uiEquipSetting.agEquipListScrollView;
		// UIEventListener.Get adds the listener component on first use, so an enter button without
		// one marks a row not yet wired. This keeps handlers from stacking when the tab is clicked
		// again.
		for (int i = 0; i < i_EquipListGridProperty.GetEquipItemList ().Count; i++) {
			if(i_EquipListGridProperty.GetEquipItemList () [i].btn_EnterEquip.gameObject.GetComponent<UIEventListener>() == null)
			{
				UIEventListener.Get (i_EquipListGridProperty.GetEquipItemList () [i].gameObject).onClick += EquipClickShowProperty;
				UIEventListener.Get (i_EquipListGridProperty.GetEquipItemList () [i].btn_EnterEquip.gameObject).onClick += EquipEnterClick;
			}
		}
		int i_SelectItemId = dic_EquipSettingItemList [_nowSelectEquipType].i_ItemId;
		// With an item in the slot, the details come from the clicked tab's own item data. With an
		// empty slot, slot 0's item is saved as the current one and the first sorted candidate is
		// shown.
		if (i_SelectItemId != 0) {
			EquipSettingItem pEquipSettingItem = new EquipSettingItem();
			if(go.GetComponent<EquipListItem>() != null){
				pEquipSettingItem = go.GetComponent<EquipListItem>().GetItemData();
			}else{
				pEquipSettingItem = go.GetComponent<EquipTypeItem>().GetItemData();
			}
			_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().SaveNowEquipItem(pEquipSettingItem);
			EquipClickShowProperty (go);
		} else {
			_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().SaveNowEquipItem(dic_EquipSettingItemList [0]);
			// SetProperty reads index 0, so the candidate list must not be empty on this path.
			SetProperty ();
		}
        _channel.Notify(NotifyName.OpenModuleEnd);
        channel.PostCommand(CommandName.SetShowGirlAction , combatantId, "changeGun");
	}
	/// <summary>
	/// Equips a candidate if the total weight, with the candidate in the selected slot and the worn
	/// items elsewhere, stays within the cap. Otherwise it shows an alert, keeps the row selected
	/// and shows that total in the weight bar.
	/// </summary>
	public void EquipEnterClick(GameObject go)
	{
        SoundManager.PlaySound(4132); 
		EquipSettingModule.GirlsEquipWeight  i_GirlsEquipWeight = go.GetComponent<EnterEquipButton> ().GirlsEquipWeight;
		EquipListItem i_EquipListItem = go.GetComponent<EnterEquipButton> ().equipListItem;

		int i_Weight = 0;
		// Example: cap 100 and worn weights 30, 20, 25 and 10. A first-weapon candidate of 50
		// gives 50 + 20 + 25 + 10 = 105 and fails, while one of 45 gives exactly 100 and passes.
		if (_nowSelectEquipType == 0) {
			i_Weight = i_GirlsEquipWeight.i_Weapon1WeightCount + nowEquipWeight.i_Weapon2WeightCount + nowEquipWeight.i_OutfitWeightCount + nowEquipWeight.i_AddonsWeightCount;
		}
		if (_nowSelectEquipType == 1) {
			i_Weight = nowEquipWeight.i_Weapon1WeightCount + i_GirlsEquipWeight.i_Weapon2WeightCount + nowEquipWeight.i_OutfitWeightCount + nowEquipWeight.i_AddonsWeightCount;
		}
		if (_nowSelectEquipType == 2) {
			i_Weight = nowEquipWeight.i_Weapon1WeightCount + nowEquipWeight.i_Weapon2WeightCount + i_GirlsEquipWeight.i_OutfitWeightCount + nowEquipWeight.i_AddonsWeightCount;
		}
		if (_nowSelectEquipType == 3) {
			i_Weight = nowEquipWeight.i_Weapon1WeightCount + nowEquipWeight.i_Weapon2WeightCount + nowEquipWeight.i_OutfitWeightCount + i_GirlsEquipWeight.i_AddonsWeightCount;
		}
		if(i_Weight <= nowEquipWeight.i_MaxWeightCount) //现在穿着的装备不算重量
		{
		ProtoUserGirl i_ActiveGirl = _girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]);
		_channel.Notify(NotifyName.OpenModuleEnd);
		int i_EquipItemId = go.GetComponent<EnterEquipButton> ().ItemId;
		// The request names the slot by its equip position, for the girl last selected.
		if (_nowSelectEquipType == 0) {
			channel.Net.HTTP_SET_EQUIPMENTSTATUES (i_EquipItemId, _nowSelectGirl, ProtoGirlEquipPosition.Weapon1);
		}
		if (_nowSelectEquipType == 1) {
			channel.Net.HTTP_SET_EQUIPMENTSTATUES (i_EquipItemId, _nowSelectGirl, ProtoGirlEquipPosition.Weapon2);
		}
		if (_nowSelectEquipType == 2) {
			channel.Net.HTTP_SET_EQUIPMENTSTATUES (i_EquipItemId, _nowSelectGirl, ProtoGirlEquipPosition.Outfit);
		}
		if (_nowSelectEquipType == 3) {
			channel.Net.HTTP_SET_EQUIPMENTSTATUES (i_EquipItemId, _nowSelectGirl, ProtoGirlEquipPosition.Addons);
		}
        _uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().ShowEnterEnableAll();

        // The summary is rebuilt at once only when the slot's shown id already equals the chosen
        // one; the view returns to the main layout either way.
        if (dic_EquipSettingItemList[_nowSelectEquipType].i_ItemId == i_EquipItemId)
        {
            InitGirlEquipSettingMain(i_ActiveGirl);
        }
        _uiEquipSetting.BackEquipSettingMain(null);
}else
{
    Alert.Show(30054, 1, null, null, null, true,"确定","取消");
	i_EquipListItem.g_ItemSelectShadow.gameObject.SetActive(true);
	EquipClickShowProperty (i_EquipListItem.GetItemData ());
	// changeEquipWeight is rewritten from the worn weights with the candidate in the selected
	// slot, so the bar shows the same sum that failed above.
	if (_nowSelectEquipType == 0) {
		changeEquipWeight.i_Weapon1WeightCount = i_GirlsEquipWeight.i_Weapon1WeightCount;
		changeEquipWeight.i_Weapon2WeightCount = nowEquipWeight.i_Weapon2WeightCount;
		changeEquipWeight.i_OutfitWeightCount = nowEquipWeight.i_OutfitWeightCount;
		changeEquipWeight.i_AddonsWeightCount = nowEquipWeight.i_AddonsWeightCount;
	}
	if (_nowSelectEquipType == 1) {
		changeEquipWeight.i_Weapon1WeightCount = nowEquipWeight.i_Weapon1WeightCount;
		changeEquipWeight.i_Weapon2WeightCount = i_GirlsEquipWeight.i_Weapon2WeightCount;
		changeEquipWeight.i_OutfitWeightCount = nowEquipWeight.i_OutfitWeightCount;
		changeEquipWeight.i_AddonsWeightCount = nowEquipWeight.i_AddonsWeightCount;
	}
	if (_nowSelectEquipType == 2) {
		changeEquipWeight.i_Weapon1WeightCount = nowEquipWeight.i_Weapon1WeightCount;
		changeEquipWeight.i_Weapon2WeightCount = nowEquipWeight.i_Weapon2WeightCount;
		changeEquipWeight.i_OutfitWeightCount = i_GirlsEquipWeight.i_OutfitWeightCount;
		changeEquipWeight.i_AddonsWeightCount = nowEquipWeight.i_AddonsWeightCount;
	}
	if (_nowSelectEquipType == 3) {
		changeEquipWeight.i_Weapon1WeightCount = nowEquipWeight.i_Weapon1WeightCount;
		changeEquipWeight.i_Weapon2WeightCount = nowEquipWeight.i_Weapon2WeightCount;
		changeEquipWeight.i_OutfitWeightCount = nowEquipWeight.i_OutfitWeightCount;
		changeEquipWeight.i_AddonsWeightCount = i_GirlsEquipWeight.i_AddonsWeightCount;
	}
    _uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().userEquipWeight.InitEquipWeight(changeEquipWeight, false);

}

	}
	/// <summary>
	/// Shows the first sorted candidate and marks it selected in the list; saveEquipSettingList
	/// must hold at least one row.
	/// </summary>
	public void SetProperty()
	{
		EquipClickShowProperty (saveEquipSettingList [0]);
		_uiEquipSetting.agEquipListScrollView.SetFirstEquipSelect ();
	}
	/// <summary>
	/// Shows details for a clicked row or slot tab, previews the item on the model and updates the
	/// preview weight for the selected slot.
	/// </summary>
	public void EquipClickShowProperty(GameObject go)
	{
		EquipSettingItem pEquipSettingItem = new EquipSettingItem();
		bool isMainIcon = false;
		// List rows carry EquipListItem and slot tabs carry EquipTypeItem; a tab click counts as
		// the main icon and leaves the weight bar untouched.
		if(go.GetComponent<EquipListItem>() != null)
		{
			pEquipSettingItem = go.GetComponent<EquipListItem>().GetItemData();
		}else
		{
			pEquipSettingItem = go.GetComponent<EquipTypeItem>().GetItemData();
			isMainIcon = true;
		}
		_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().InitProperty(pEquipSettingItem);
		int i_ExcelType = Util.GetExcelType (pEquipSettingItem.i_ItemId);


		if (_nowSelectEquipType == 0) {
			// For weapon slots, an id of 0 clears the name and hides the enhance button instead of
			// changing the model. Outfit and addons slots pass the id through even when it is 0.
			if (pEquipSettingItem.i_ItemId != 0) {
                _uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate.gameObject.SetActive(true); 
				SetEquipToVspriteInfo (pEquipSettingItem.i_ItemId, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
				changeEquipWeight.i_Weapon1WeightCount = pEquipSettingItem.girlsEquipWeight.i_Weapon1WeightCount;
			} else {
				_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().equipNameLabel.text = string.Empty;
                _uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate.gameObject.SetActive(false);
			}

		}
		if (_nowSelectEquipType == 1) {
			if (pEquipSettingItem.i_ItemId != 0) {
                _uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate.gameObject.SetActive(true); 
				SetEquipToVspriteInfo (pEquipSettingItem.i_ItemId, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
				changeEquipWeight.i_Weapon2WeightCount = pEquipSettingItem.girlsEquipWeight.i_Weapon2WeightCount;
			} else {
				_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().equipNameLabel.text = string.Empty;
                _uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate.gameObject.SetActive(false);
			}
		}
		if (_nowSelectEquipType == 2) {
			SetEquipToVspriteInfo (pEquipSettingItem.i_ItemId, OtakuOutfitType.LEG, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
			changeEquipWeight.i_OutfitWeightCount = pEquipSettingItem.girlsEquipWeight.i_OutfitWeightCount;
		}
		if (_nowSelectEquipType == 3) {
			SetEquipToVspriteInfo (pEquipSettingItem.i_ItemId, OtakuOutfitType.CANON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
			changeEquipWeight.i_AddonsWeightCount = pEquipSettingItem.girlsEquipWeight.i_AddonsWeightCount;
		}
		if (!isMainIcon) {
            _uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().userEquipWeight.gameObject.SetActive(true);
			_uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().userEquipWeight.InitEquipWeight(changeEquipWeight, true);
		}
		// Removing before adding keeps a single EquipConsolidate subscription however often
		// details are shown.
		UIEventListener.Get (_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate).onClick -= EquipConsolidate;
		UIEventListener.Get (_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate).onClick += EquipConsolidate;
	}
	/// <summary>
	/// Variant for item data without a clicked object. It first saves the slot's worn item as the
	/// current one, then previews the given item, and it redraws the weight bar from
	/// changeEquipWeight without changing it.
	/// </summary>
	public void EquipClickShowProperty(EquipSettingItem pEquipSettingItem)
	{
		_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().SaveNowEquipItem(dic_EquipSettingItemList [_nowSelectEquipType]);
		_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().InitProperty(pEquipSettingItem);
		int i_ExcelType = Util.GetExcelType (pEquipSettingItem.i_ItemId);
		ProtoUserGirl i_ActiveGirl = _girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]);
		if (_nowSelectEquipType == 0) {
			if (pEquipSettingItem.i_ItemId != 0) {
                _uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate.gameObject.SetActive(true); 
				SetEquipToVspriteInfo (pEquipSettingItem.i_ItemId, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);

			} else {
				_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().equipNameLabel.text = string.Empty;
                _uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate.gameObject.SetActive(false);
			}
		}
		if (_nowSelectEquipType == 1) {
			if (pEquipSettingItem.i_ItemId != 0) {
                _uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate.gameObject.SetActive(true); 
				SetEquipToVspriteInfo (pEquipSettingItem.i_ItemId, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
			} else {
				_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().equipNameLabel.text = string.Empty;
                _uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate.gameObject.SetActive(false);
			}
		}
		// Previewing an outfit also reapplies the girl's worn weapon (the first weapon preferred)
		// and her addons on the model.
		if (_nowSelectEquipType == 2) {
			SetEquipToVspriteInfo (pEquipSettingItem.i_ItemId, OtakuOutfitType.LEG, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
			if(i_ActiveGirl.weapon1 != 0){
				SetEquipToVspriteInfo (i_ActiveGirl.weapon1, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
			}else{
                SetEquipToVspriteInfo (i_ActiveGirl.weapon2, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
			}
			SetEquipToVspriteInfo (i_ActiveGirl.addons, OtakuOutfitType.CANON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
		}
		if (_nowSelectEquipType == 3) {
			SetEquipToVspriteInfo (pEquipSettingItem.i_ItemId, OtakuOutfitType.CANON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
		}
        _uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().userEquipWeight.gameObject.SetActive(true);
		_uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().userEquipWeight.InitEquipWeight(changeEquipWeight, true);
		UIEventListener.Get (_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate).onClick -= EquipConsolidate;
		UIEventListener.Get (_uiEquipSetting.equipProperty.GetComponent<EquipProperty>().btnConsolidate).onClick += EquipConsolidate;
	}

	/// <summary>
	/// Records the shown item's id here and in the item business object, opens the equip info
	/// module, and listens for EquipConsolidateBack to refresh afterwards.
	/// </summary>
	public void EquipConsolidate(GameObject go)
	{
		isConsolidateId = _uiEquipSetting.equipProperty.GetComponent<EquipProperty>().GetEquipId ();
		_itemArray.equipmentId = _uiEquipSetting.equipProperty.GetComponent<EquipProperty> ().GetEquipId ();
		_itemArray.isShowEquipInfo = false;
        channel.PostCommand(CommandName.ModuleAdd, ModuleConst.MODULE_EQUIP_INFO);
		channel.AddDataListener ("EquipConsolidateBack", EquipConsolidateBack);
	}
	/// <summary>
	/// Rebuilds the candidate list for the current slot and re-shows any row whose id matches the
	/// enhanced one apart from the last two digits, then recomputes the fight stats.
	/// </summary>
	public object EquipConsolidateBack(object[] values)
	{
		ProtoUserGirl i_ActiveGirl = _girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]);
		int i_TypeTab = 0;
		if(_nowSelectEquipType == 0)
		{
			i_TypeTab = WeaponData.FILENAME;
		}
		if (_nowSelectEquipType == 1) {
			i_TypeTab = WeaponData.FILENAME;
		}
		if (_nowSelectEquipType == 2) {
			i_TypeTab = OutfitData.FILENAME;
		}
		if (_nowSelectEquipType == 3) {
			i_TypeTab = AddonsData.FILENAME;
		}
		if (_nowSelectEquipType == 4) {
			i_TypeTab = 4;
		}
		_uiEquipSetting.RefreshEquipItemList (EquipSettingItemList (EquipTypeById (_nowSelectEquipType), i_TypeTab),nowEquipItemIdList);
		for (int i = 0; i < saveEquipSettingList.Count; i++) {
			string isConsolidateIdToString = isConsolidateId.ToString();
			string inEquipSettingItemIdToString = saveEquipSettingList[i].i_ItemId.ToString();
			// Dropping the last two digits compares ids above those digits, so 12345 and 12301
			// both become 123 and match. Both ids need at least two digits, since Substring throws
			// on a negative length.
			isConsolidateIdToString = isConsolidateIdToString.Substring(0,isConsolidateIdToString.Length - 2);
			inEquipSettingItemIdToString = inEquipSettingItemIdToString.Substring(0,inEquipSettingItemIdToString.Length - 2);
			if(isConsolidateIdToString == inEquipSettingItemIdToString)
			{
				EquipClickShowProperty(saveEquipSettingList [i]);
			}
		}

		GirlsFightInfo (i_ActiveGirl);
		return null;
	}

	/// <summary>
	/// Switches the screen to another girl. It ignores shadowed icons and moves the girl into this
	/// slot, swapping with the other battle slot if she held it. It then rebuilds slot data, fight
	/// stats, the model and the header, and hides the overlay after 1.5 seconds.
	/// </summary>
	public void AGIconClick(GameObject go)
	{
        SoundManager.PlaySound(4132);
        channel.Notify("showResLoading");
		// Skill ids reset to 1 before the new girl's outfit and addons set them again below.
		skillIdList[0] = 1;
		skillIdList[1] = 1;
		Dictionary<int,EquipSettingItem> dic_PlayerEquipList = new Dictionary<int, EquipSettingItem>();
		AGIconItem pAGIconItem = go.GetComponent<AGIconItem>();
		if(pAGIconItem.Shadow.activeSelf)
		{
			return;
		}
		_nowSelectGirl = pAGIconItem.GirlId;
		Dictionary<ProtoGirlEquipPosition,int> pEquip = GirlEquipById (pAGIconItem.GirlId);
        // Swap example: this screen edits SecondFighting, which holds girl 4, and Fighting holds
        // girl 2; picking girl 2 moves 4 into Fighting and 2 into SecondFighting. The Fighting
        // branch first checks that the SecondFighting key exists.
        if (_protoGirlStatus == ProtoGirlStatus.SecondFighting 
        && _girlArray.currentBattleGirlsID[ProtoGirlStatus.Fighting] == _nowSelectGirl)
        {
            _girlArray.currentBattleGirlsID[ProtoGirlStatus.Fighting] = _girlArray.currentBattleGirlsID[_protoGirlStatus];
        }
        else if (_protoGirlStatus == ProtoGirlStatus.Fighting
        && _girlArray.currentBattleGirlsID.ContainsKey(ProtoGirlStatus.SecondFighting) 
        && _girlArray.currentBattleGirlsID[ProtoGirlStatus.SecondFighting] == _nowSelectGirl) {
            _girlArray.currentBattleGirlsID[ProtoGirlStatus.SecondFighting] = _girlArray.currentBattleGirlsID[_protoGirlStatus];
        }
        _girlArray.currentBattleGirlsID[_protoGirlStatus] = _nowSelectGirl;
		ProtoUserGirl i_girl = _girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]);
		// InitNowEquipList fills the shared slot dictionary. The block below builds a separate
		// dictionary from the girl's own equipment map for the summary.
		InitNowEquipList (_girlArray.GetGirlById(_nowSelectGirl));
        GirlsFightInfo(i_girl);
        _uiEquipSetting.girlsFightInfo.SetFightInfo(_GirlsFightInfo);

		int i_Weapon1Id = 0;
		int i_Weapon2Id = 0;
		int i_OutfitId = 0;
		int i_AddonsId = 0;

		// Ids come from the per-girl map returned by GirlEquipById, which must contain all four
		// positions.
		if (pEquip[ProtoGirlEquipPosition.Weapon1] != 0) {
			i_Weapon1Id = pEquip [ProtoGirlEquipPosition.Weapon1];
		}
		if (pEquip[ProtoGirlEquipPosition.Weapon2] != 0) {
			i_Weapon2Id = pEquip [ProtoGirlEquipPosition.Weapon2];
		}
		if (pEquip[ProtoGirlEquipPosition.Outfit] != 0) {
			i_OutfitId = pEquip [ProtoGirlEquipPosition.Outfit];
		}
		if (pEquip[ProtoGirlEquipPosition.Addons] != 0) {
			i_AddonsId = pEquip [ProtoGirlEquipPosition.Addons];
		}


		string i_EquipListName = string.Empty;
		string i_WeaponListName = string.Empty;
		string i_OutfitListName = string.Empty;
		string i_AddonsListName = string.Empty;

		// Unlike InitNowEquipList, empty slots are not added to dic_PlayerEquipList, and their
		// weights stay as InitNowEquipList set them.
		nowEquipWeight.i_MaxWeightCount = ((ExpData)channel.PostCommand("getSystemData", ExpData.FILENAME, _userInfo.gameUserProto.level)).maxWeight;
		changeEquipWeight.i_MaxWeightCount = nowEquipWeight.i_MaxWeightCount;

		//整理武器
		if (i_Weapon1Id != 0) {
			EquipSettingItem i_WeaponSitem = new EquipSettingItem ();
			i_WeaponSitem.i_EquipRnak = _itemArray.GetItemByID (i_Weapon1Id).Rank;
			WeaponData i_WeaponData = (WeaponData)channel.PostCommand ("getSystemData", WeaponData.FILENAME,i_Weapon1Id);
           i_EquipListName = i_WeaponData.iconID;
			i_WeaponSitem.i_ItemId = i_Weapon1Id;
			i_WeaponSitem.i_ItemAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_ItemLevel = i_WeaponData.starLevel;
			i_WeaponSitem.i_ItemPlus = i_WeaponData.additionLevel;
			i_WeaponSitem.s_ItemName = i_WeaponData.name;
			i_WeaponSitem.s_ItemIconName = i_WeaponData.iconID;
			i_WeaponSitem.i_WeaponAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_WeaponFiringRate = i_WeaponData.shootSpeed;
			i_WeaponSitem.i_WeaponType = i_WeaponData.weaponType;
			i_WeaponSitem.i_WeaponOverHeat = i_WeaponData.recoverOverHeatTime;
			if (i_WeaponSitem.i_EquipRnak == 0) {
				i_WeaponSitem.i_WeaponRealityBullet = i_WeaponData.power;
			} else {
				i_WeaponSitem.i_WeaponRealityBullet = (int)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_WeaponData, "power" + i_WeaponSitem.i_EquipRnak);
			}
			i_WeaponSitem.i_EnhanceLevel = i_WeaponData.enhanceLevel;
            i_WeaponSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_WeaponData.starLevel, i_WeaponData.splusSign, i_WeaponSitem.i_EquipRnak);
			i_WeaponSitem.i_ItemType = i_WeaponData.type;
			i_WeaponSitem.s_EquipCantant = i_WeaponData.descript;
			i_WeaponSitem.s_WeaponSkillName = i_WeaponData.buffType;
            if (string.IsNullOrEmpty(i_WeaponData.buffType))
            {
                i_WeaponSitem.s_WeaponSkillContant = GameTools.ToLanguage("无攻击特效");
            }
            else {
                i_WeaponSitem.s_WeaponSkillContant = i_WeaponData.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + i_WeaponData.buffType + GameTools.ToLanguage("的效果，持续") + i_WeaponData.buffTime + GameTools.ToLanguage("秒");
            }

			i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount = i_WeaponData.weight;
			nowEquipWeight.i_Weapon1WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount;
			changeEquipWeight.i_Weapon1WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon1WeightCount;
			
			i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Weapon1;
		    i_WeaponSitem.i_MaxBreak = i_WeaponData.maxBreak;

			dic_PlayerEquipList.Add (0, i_WeaponSitem);
		}
		if (i_Weapon2Id != 0) {
			EquipSettingItem i_WeaponSitem = new EquipSettingItem ();
			i_WeaponSitem.i_EquipRnak = _itemArray.GetItemByID (i_Weapon2Id).Rank;
			WeaponData i_WeaponData = (WeaponData)channel.PostCommand ("getSystemData", WeaponData.FILENAME,i_Weapon2Id);
			i_WeaponListName = i_WeaponData.iconID;
			i_WeaponSitem.i_ItemId = i_Weapon2Id;
			i_WeaponSitem.i_ItemAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_ItemLevel = i_WeaponData.starLevel;
			i_WeaponSitem.i_ItemPlus = i_WeaponData.additionLevel;
			i_WeaponSitem.s_ItemName = i_WeaponData.name;
			i_WeaponSitem.s_ItemIconName = i_WeaponData.iconID;
			i_WeaponSitem.i_WeaponAttackHit = i_WeaponData.attack;
			i_WeaponSitem.i_WeaponFiringRate = i_WeaponData.shootSpeed;
			i_WeaponSitem.i_WeaponType = i_WeaponData.weaponType;
			i_WeaponSitem.i_WeaponOverHeat = i_WeaponData.recoverOverHeatTime;
			if (i_WeaponSitem.i_EquipRnak == 0) {
				i_WeaponSitem.i_WeaponRealityBullet = i_WeaponData.power;
			} else {
				i_WeaponSitem.i_WeaponRealityBullet = (int)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_WeaponData, "power" + i_WeaponSitem.i_EquipRnak);
			}
			i_WeaponSitem.i_EnhanceLevel = i_WeaponData.enhanceLevel;
            i_WeaponSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_WeaponData.starLevel, i_WeaponData.splusSign, i_WeaponSitem.i_EquipRnak);
			i_WeaponSitem.i_ItemType = i_WeaponData.type;
			i_WeaponSitem.s_EquipCantant = i_WeaponData.descript;
			i_WeaponSitem.s_WeaponSkillName = i_WeaponData.buffType;
            if (string.IsNullOrEmpty(i_WeaponData.buffType))
            {
                i_WeaponSitem.s_WeaponSkillContant = GameTools.ToLanguage("无攻击特效");
            }
            else {
                i_WeaponSitem.s_WeaponSkillContant = i_WeaponData.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + i_WeaponData.buffType + GameTools.ToLanguage("的效果，持续") + i_WeaponData.buffTime + GameTools.ToLanguage("秒");
            }


			i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount = i_WeaponData.weight;
			nowEquipWeight.i_Weapon2WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount;
			changeEquipWeight.i_Weapon2WeightCount = i_WeaponSitem.girlsEquipWeight.i_Weapon2WeightCount;
			i_WeaponSitem.type_EquipType = ProtoGirlEquipPosition.Weapon2;
		    i_WeaponSitem.i_MaxBreak = i_WeaponData.maxBreak;

			dic_PlayerEquipList.Add (1, i_WeaponSitem);
		}
		if (i_OutfitId != 0) {
			EquipSettingItem i_OutfitSitem = new EquipSettingItem ();
			i_OutfitSitem.i_EquipRnak = _itemArray.GetItemByID (i_OutfitId).Rank;
			OutfitData i_OutfitData = (OutfitData)channel.PostCommand ("getSystemData", OutfitData.FILENAME,i_OutfitId);
			i_OutfitListName = i_OutfitData.iconID;
			i_OutfitSitem.i_ItemId = i_OutfitId;
			i_OutfitSitem.i_ItemAttackHit = 0;
			i_OutfitSitem.i_ItemLevel = i_OutfitData.starLevel;
			i_OutfitSitem.i_ItemPlus = i_OutfitData.additionLevel;
			i_OutfitSitem.s_ItemName = i_OutfitData.name;
			i_OutfitSitem.s_ItemIconName = i_OutfitData.iconID;
			i_OutfitSitem.i_OutfitLife = i_OutfitData.hp;
			i_OutfitSitem.i_OutfitDefense = i_OutfitData.defence;
			int i_OutfitSkillID = i_OutfitData.skillID;
			i_OutfitSitem.s_OutfitSkill  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).iconID;
			i_OutfitSitem.s_OutfitSkillID  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).id;
			i_OutfitSitem.s_OutfitSkillName  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).name;
			i_OutfitSitem.s_OutfitSkillContant = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).describe;
			i_OutfitSitem.i_EnhanceLevel = i_OutfitData.enhanceLevel;
            i_OutfitSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_OutfitData.starLevel, i_OutfitData.splusSign, i_OutfitSitem.i_EquipRnak);
			i_OutfitSitem.i_ItemType = i_OutfitData.type;
			skillIdList[1] = i_OutfitSkillID;
			if (i_OutfitSitem.i_EquipRnak == 0) {
				i_OutfitSkillID = int.Parse (i_OutfitData.passiveSkillIDs);
			} else {
				i_OutfitSkillID = int.Parse ((string)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_OutfitData, "passiveSkillIDs" + i_OutfitSitem.i_EquipRnak));
			}
			i_OutfitSitem.s_OutfitNormalSkillContant = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_OutfitSkillID)).describe;
			i_OutfitSitem.s_EquipCantant = i_OutfitData.descript;

			i_OutfitSitem.girlsEquipWeight.i_OutfitWeightCount = i_OutfitData.weight;
			nowEquipWeight.i_OutfitWeightCount = i_OutfitSitem.girlsEquipWeight.i_OutfitWeightCount;
			changeEquipWeight.i_OutfitWeightCount = i_OutfitSitem.girlsEquipWeight.i_OutfitWeightCount;
			i_OutfitSitem.type_EquipType = ProtoGirlEquipPosition.Outfit;
		    i_OutfitSitem.i_MaxBreak = i_OutfitData.maxBreak;

			dic_PlayerEquipList.Add (2, i_OutfitSitem);
		}
		if (i_AddonsId != 0) {
			EquipSettingItem i_AddonsSitem = new EquipSettingItem ();
			i_AddonsSitem.i_EquipRnak = _itemArray.GetItemByID (i_AddonsId).Rank;
			AddonsData i_AddonsData = (AddonsData)channel.PostCommand ("getSystemData", AddonsData.FILENAME,i_AddonsId);
			i_AddonsListName = i_AddonsData.iconID;
			i_AddonsSitem.i_ItemId = i_AddonsId;
			i_AddonsSitem.i_ItemAttackHit = 0;
			i_AddonsSitem.i_ItemLevel = i_AddonsData.starLevel;
			i_AddonsSitem.i_ItemPlus = i_AddonsData.additionLevel;
			i_AddonsSitem.s_ItemName = i_AddonsData.name;
			i_AddonsSitem.s_ItemIconName = i_AddonsData.iconID;
			i_AddonsSitem.i_AddonsLife = i_AddonsData.hp;
			int i_AddonsSkillID = 0;
			if (i_AddonsSitem.i_EquipRnak == 0) {
				i_AddonsSkillID = i_AddonsData.skillID;
			} else {
				i_AddonsSkillID = (int)ClassInstancePropertyVisitor.GetInstancePropertyValue (i_AddonsData, "skillID" + i_AddonsSitem.i_EquipRnak);
			}
			i_AddonsSitem.s_AddonsSkill  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).iconID;
			i_AddonsSitem.s_AddonsSkillID  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).id;
			i_AddonsSitem.s_AddonsSkillName  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).name;
			i_AddonsSitem.s_AddonsSkillContant  = ((SkillData)channel.PostCommand ("getSystemData", SkillData.FILENAME,i_AddonsSkillID)).describe;
			i_AddonsSitem.i_EnhanceLevel = i_AddonsData.enhanceLevel;
            i_AddonsSitem.i_maxEnhanceLevel = GetMaxUpLevel(i_AddonsData.starLevel, i_AddonsData.splusSign, i_AddonsSitem.i_EquipRnak);
			i_AddonsSitem.i_ItemType = i_AddonsData.type;
			i_AddonsSitem.s_EquipCantant = i_AddonsData.descript;
			i_AddonsSitem.s_AddonsAtriName = i_AddonsData.buffType;
            if (string.IsNullOrEmpty(i_AddonsData.buffType))
            {
                i_AddonsSitem.s_AddonsAtriContant = GameTools.ToLanguage("无攻击特效");
            }
            else {
                i_AddonsSitem.s_AddonsAtriContant = i_AddonsData.buffOdds + GameTools.ToLanguage("%概率对敌人产生") + i_AddonsData.buffType + GameTools.ToLanguage("的效果，持续") + i_AddonsData.buffTime + GameTools.ToLanguage("秒");
            }

			i_AddonsSitem.girlsEquipWeight.i_AddonsWeightCount = i_AddonsData.weight;
			nowEquipWeight.i_AddonsWeightCount = i_AddonsSitem.girlsEquipWeight.i_AddonsWeightCount;
			changeEquipWeight.i_AddonsWeightCount = i_AddonsSitem.girlsEquipWeight.i_AddonsWeightCount;
			i_AddonsSitem.type_EquipType = ProtoGirlEquipPosition.Addons;
		    i_AddonsSitem.i_MaxBreak = i_AddonsData.maxBreak;

			dic_PlayerEquipList.Add (3, i_AddonsSitem);

			skillIdList[0] = i_AddonsSkillID;
		}
        RoleData data = (RoleData)channel.PostCommand("getSystemData", RoleData.FILENAME, _nowSelectGirl);


        // The model takes the outfit, then the first weapon only, then the addons; an empty first
        // weapon is sent as 0, with no fallback to the second.
        SetEquipToVspriteInfo(i_OutfitId, OtakuOutfitType.LEG, pAGIconItem.GirlId);
        SetEquipToVspriteInfo(i_Weapon1Id, OtakuOutfitType.WEAPON, pAGIconItem.GirlId);
        SetEquipToVspriteInfo(i_AddonsId, OtakuOutfitType.CANON, pAGIconItem.GirlId);

        _uiEquipSetting.GirlNameLabel.text = data.resourceID + "-" + data.name;
        _uiEquipSetting.RefreshNowEquipList(i_EquipListName, i_WeaponListName, i_OutfitListName, i_AddonsListName, dic_PlayerEquipList);
		// InitUserInfo ignores its argument; it refreshes the header and the weight cap for the
		// girl now in this slot.
		InitUserInfo (null);
		channel.Notify("equipSettingSelectAg");
		SetTypewriterEffct (_uiEquipSetting.GirlNameLabel);
		// The 1.5-second timeout hides the loading overlay shown at the start.
		TimerUtil.SetTimeout (LoadingTimeOut, 1.5f);
	}

	private void LoadingTimeOut()
	{
		channel.Notify("hideResLoading");
	}

	/// <summary>
	/// Returns from the candidate list. It puts the worn item of the selected slot back on the
	/// model, rebuilds the slot data and icons, and replays the default action.
	/// </summary>
	public void BackEquipSettingMain(GameObject go)
	{

        _uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().ShowEnableAll();
        // Weapon slots fall back to the other weapon when their own is empty, as in ShowGirl.
        if (_nowSelectEquipType == 0) {
            if (_girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]).weapon1 != 0) {
                SetEquipToVspriteInfo (_girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]).weapon1, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
            } else {
                SetEquipToVspriteInfo (_girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]).weapon2, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
            }
        }
        if (_nowSelectEquipType == 1) {
            if (_girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]).weapon2 != 0) {
                SetEquipToVspriteInfo (_girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]).weapon2, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
            } else {
                SetEquipToVspriteInfo (_girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]).weapon1, OtakuOutfitType.WEAPON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
            }
        }
        if (_nowSelectEquipType == 2) {
            SetEquipToVspriteInfo (_girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]).outfit, OtakuOutfitType.LEG, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
        }
        if (_nowSelectEquipType == 3) {
            SetEquipToVspriteInfo (_girlArray.GetGirlById (_girlArray.currentBattleGirlsID[_protoGirlStatus]).addons, OtakuOutfitType.CANON, _girlArray.currentBattleGirlsID[_protoGirlStatus]);
        }
		InitNowEquipList (_girlArray.GetGirlById(_nowSelectGirl));
		RefreshGirlIconList ();
        channel.PostCommand(CommandName.SetShowGirlAction, combatantId);
	}
	//武器页签
	public void EquipSettingTabClick(GameObject go)
	{
        // Weapon sub-tab handler; the index is the tab's position in equipTypeTabList, or 0 when
        // not found. Tabs 0 to 5 rebuild the list through EquipTypeByTab and the weapon-only
        // EquipSettingItemList; any other index only repositions the grid.
        SoundManager.PlaySound(4132);
		int i_SelectIndex = 0;
		for (int i = 0; i < _uiEquipSetting.equipTypeTabList.Count; i++) {
			if (go == _uiEquipSetting.equipTypeTabList [i]) {
				i_SelectIndex = i;
			}
		}

		// The worn-id marks are rebuilt from the slot dictionary first so the refreshed rows can
		// show which items are worn.
		nowEquipItemIdList.Clear ();
		if (_nowSelectEquipType <= 1) {
			for (int m = 0; m < 2; m++) {
				nowEquipItemIdList.Add (dic_EquipSettingItemList [m].i_ItemId);
			}
		} else {
			nowEquipItemIdList.Add (dic_EquipSettingItemList [_nowSelectEquipType].i_ItemId);
		}
		if (i_SelectIndex == 0) {
			_uiEquipSetting.RefreshEquipItemList(EquipSettingItemList(EquipTypeByTab(i_SelectIndex)),nowEquipItemIdList);
		}
		if (i_SelectIndex == 1) {
			_uiEquipSetting.RefreshEquipItemList(EquipSettingItemList(EquipTypeByTab(i_SelectIndex)),nowEquipItemIdList);
		}
		if (i_SelectIndex == 2) {
			_uiEquipSetting.RefreshEquipItemList(EquipSettingItemList(EquipTypeByTab(i_SelectIndex)),nowEquipItemIdList);
		}
		if (i_SelectIndex == 3) {
			_uiEquipSetting.RefreshEquipItemList(EquipSettingItemList(EquipTypeByTab(i_SelectIndex)),nowEquipItemIdList);
		}
		if (i_SelectIndex == 4) {
			_uiEquipSetting.RefreshEquipItemList(EquipSettingItemList(EquipTypeByTab(i_SelectIndex)),nowEquipItemIdList);
		}
		if (i_SelectIndex == 5) {
			_uiEquipSetting.RefreshEquipItemList(EquipSettingItemList(EquipTypeByTab(i_SelectIndex)),nowEquipItemIdList);
		}
		_uiEquipSetting.agEquipListScrollView.EquipItemListGrid.Reposition ();

	}
	/// <summary>
	/// Sets SlotEnterNum to 1, hides the main view, opens the slot module and removes this one.
	/// </summary>
	public void EquipToSlot(GameObject go)
	{
        _userInfo.SlotEnterNum = 1;
		channel.Notify(NotifyName.HideMain, true);
        channel.PostCommand(CommandName.ModuleAdd, ModuleConst.MODULE_SLOT);
        channel.PostCommand(CommandName.ModuleRemove, ModuleConst.MODULE_EQUIP_SETTING);

	}
	//升级伙伴
	bool isLevelUp = false;
	/// <summary>
	/// Opens the level-up module over this screen. It hides the main page button, closes the fight
	/// info panel if shown, registers GirlsLevelUpBack and shrinks the main view.
	/// </summary>
	public void GirlsLevelUpClick(GameObject go)
	{
        SoundManager.PlaySound(4132);
        _uiEquipSetting.btn_BacktoMainpage.gameObject.SetActive(false);
		isLevelUp = true;
        if (isShowFightInfo)
        {
            TimerUtil.StopInterval(TimerCountShowBtnFightInfoBack);
            _uiEquipSetting.btn_FightInfoBackToEquipSettingMain.gameObject.SetActive(false);
            TweenManager.Move(_uiEquipSetting.GirlsFightInfoView.gameObject, 0.5f, 0.2f, new Dictionary<string, float>() { { "scaleY", 1f }, { "scaleX", 1f } }, new Dictionary<string, float>() { { "scaleY", 0f }, { "scaleX", 0f } });
            isShowFightInfo = false;
        }
        channel.PostCommand(CommandName.ModuleAdd, ModuleConst.MODULE_GIRL_LEVELUP);
		channel.AddDataListener ("girlLevelUpBack", GirlsLevelUpBack);
        TweenManager.To(_uiEquipSetting.mainEquipType.gameObject, 0.5f, 0.2f, new Dictionary<string, float>() { { "scaleY", 0f }, { "scaleX", 0f } });
	}
	/// <summary>
	/// Restores the main view after level-up and shows the main page button unless the fight view
	/// is open; isShowFightInfo ends false either way.
	/// </summary>
	public object GirlsLevelUpBack(object[] values)
	{
		isLevelUp = false;
        TweenManager.To(_uiEquipSetting.mainEquipType.gameObject, 0.5f, 0.2f, new Dictionary<string, float>() { { "scaleY", 1f }, { "scaleX", 1f } });
        _uiEquipSetting.mainEquipType.gameObject.SetActive(true);
		if(!_uiEquipSetting.fightView.activeSelf)
            {
                _uiEquipSetting.btn_BacktoMainpage.gameObject.SetActive(true);
            }
        isShowFightInfo = false;
        return null;
	}

    /// <summary>
    /// Tears down in order: it stops the back-button timer, turns off the girl effect, destroys the
    /// preview scene and the panel, and removes each of the four data listeners this module
    /// registers. Last, it sends ModuleRemove for the level-up module.
    /// </summary>
    public override void Destroy()
    {
        TimerUtil.StopInterval(TimerCountShowBtnFightInfoBack);
        channel.Notify(NotifyName.ShowGrilEffect,false);
        _channel.PostCommand(BattleFieldCommandConst.DESTROY_SHOW_GIRL_SCENE);
        _uiEquipSetting.mainPlayerInfo.GetComponent<EquipSettingUserInfo>().CloseAllTimer();
        UnityEngine.Object.DestroyObject(_equipSetting);
		channel.RemoveDataListener ("EquipConsolidateBack", EquipConsolidateBack);
		channel.RemoveDataListener (DataName.User_Notify, InitUserInfo);
		channel.RemoveDataListener (DataName.Girls_Notify, InitGirlList);
		channel.RemoveDataListener ("girlLevelUpBack", GirlsLevelUpBack);
		channel.PostCommand(CommandName.ModuleRemove,ModuleConst.MODULE_GIRL_LEVELUP);
    }
	//返回主界面
	public void ClickBackToMainPage(GameObject go)
	{
        // Removes this module and opens the main girls module.
        SoundManager.PlaySound(4115);
        channel.PostCommand(CommandName.ModuleRemove, ModuleConst.MODULE_EQUIP_SETTING);
        channel.PostCommand(CommandName.ModuleAdd, ModuleConst.MODULE_MAINGIRLS);
	}

	/// <summary>
	/// One display row for an owned or worn item. Weapon, outfit and addons fields are filled only
	/// for the matching kind, and a default instance with item id 0 stands for an empty slot.
	/// </summary>
	public class EquipSettingItem
	{
		public string s_ItemName = string.Empty;
		public int i_ItemId;
		public string s_ItemIconName = string.Empty;
		public int i_ItemAttackHit;
		public int i_ItemLevel;
		public int i_ItemPlus;
		public int i_ItemType;
		public ProtoGirlEquipPosition type_EquipType;

		public int i_WeaponAttackHit;
		public float i_WeaponFiringRate;
		public int i_WeaponRealityBullet;
		public int i_WeaponType;
		public float i_WeaponOverHeat;
		public string s_WeaponSkillName = string.Empty;
		public string s_WeaponSkillContant = string.Empty;

		public int i_OutfitDefense;
		public int i_OutfitLife;
		public string s_OutfitSkill = string.Empty;
		public string s_OutfitSkillName = string.Empty;
		public string s_OutfitSkillContant = string.Empty;
		public string s_OutfitNormalSkillContant = string.Empty;

		public int i_AddonsLife;
		public string s_AddonsSkill = string.Empty;
		public string s_AddonsSkillName = string.Empty;
		public string s_AddonsSkillContant = string.Empty;
		public string s_AddonsAtriName = string.Empty;
		public string s_AddonsAtriContant = string.Empty;

		public string s_EquipCantant = string.Empty;

		/// <summary>
		/// Holds this item's weight only in the field for its slot; the other fields stay 0.
		/// </summary>
		public GirlsEquipWeight girlsEquipWeight = new GirlsEquipWeight ();

		public int i_EnhanceLevel;
		public int i_maxEnhanceLevel;

		public int s_OutfitSkillID;
		public int s_AddonsSkillID;

		/// <summary>
		/// Item rank from the item business object; it picks which rank-suffixed power, skill or
		/// passive property is read.
		/// </summary>
		public int i_EquipRnak;

		public int i_MaxBreak;
	}
	/// <summary>
	/// Icon entry for one girl in the roster list; state 1 marks an owned girl, and the text field
	/// holds her unlock hint.
	/// </summary>
	public class GirlItem
	{
		public int i_GirlId;
		public string s_GirlHeadIcon = string.Empty;
		public int i_GirlEquipState;
		public string s_GirlGetSetpContant = string.Empty;
	}
	/// <summary>
	/// One hp, attack and defense triple used for each stat group.
	/// </summary>
	public class InfoItem
	{
		public int i_Defanse;
		public int i_Hp;
		public int i_AttackHit;
	}
	/// <summary>
	/// Score plus the base, equipment and core addition triples, all filled by GirlsFightInfo.
	/// </summary>
	public class GirlFightInfo
	{
        public int i_FightHit;
		public InfoItem pBaseInfoItem = new InfoItem();
		public InfoItem pEquipInfoItem = new InfoItem();
		public InfoItem pInInfoItem = new InfoItem();
	}

	/// <summary>
	/// Per-slot weights plus the cap from the account level; the equip check sums the four slot
	/// fields against i_MaxWeightCount.
	/// </summary>
	public class GirlsEquipWeight{
		public int i_Weapon1WeightCount;
		public int i_Weapon2WeightCount;
		public int i_OutfitWeightCount;
		public int i_AddonsWeightCount;
		public int i_MaxWeightCount;
	}
}
