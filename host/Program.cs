using System;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: does Unity's part (data path, start scene objects, the game's start component,
/// the frame loop) and reads typed lines from standard input as a player's hands and eyes.
/// </summary>
public static class Program
{
	const string Usage = "commands: tap PATH | press PATH | release PATH | drag PATH TARGETPATH | type PATH TEXT | joystick X Y | wait SECONDS | screen | quit";

	static void Main()
	{
		StartGame();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") return;
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message.Replace("\n", " ")); }
		}
		while (true)
		{
			EngineLoop.Tick(EngineLoop.FrameTime);
			Thread.Sleep((int)(EngineLoop.FrameTime * 1000));
		}
	}

	// Unity's part of the start: the data path, the start scene's objects and the game's start component.
	public static void StartGame()
	{
		string src = Path.Combine(FindRoot(), "src");
		Application.streamingAssetsPath = Path.Combine(src, "StreamingAssets");
		Application.dataPath = src;
		BuildScene();
		GameObject.placeholderLoaded -= LayOut;
		GameObject.placeholderLoaded += LayOut;
		new GameObject("GameManager").AddComponent<GameManager>();
	}

	// Where the battle HUD's widgets that BattleUIManager finds by bare name sit in the BattleUI
	// prefab, which has no art here: its placeholder gets them.
	static readonly string[] BattleUILayout =
	{
		"Camera/AnchorTopLeft/Girl1",
		"Camera/AnchorTopLeft/Girl2",
		"Camera/AnchorTopLeft/PAD",
		"Camera/AnchorTopRight/PADpause",
		"Camera/AnchorTopRight/CombooUnit",
		"Camera/AnchorTopRight/CombooTens",
		"Camera/AnchorTop/WaveBar/waveText",
		"Camera/AnchorTop/TimeCountBar/countdownText",
		"Camera/AnchorTop/Scoreband/scorenumber",
		"Camera/AnchorTop/BossHPBar",
		"Camera/AnchorTop/TextRollerInBattle/Grid/0",
		"Camera/AnchorTop/TextRollerInBattle/Grid/1",
		"Camera/AnchorTop/TextRollerInBattle/Grid/2",
		"Camera/AnchorTop/tcount_60",
		"Camera/AnchorTop/tcount_30",
		"Camera/AnchorTop/tcount_10",
		"Camera/AnchorCenter",
		"Camera/AnchorBottom",
		"Camera/AnchorBottomLeft/JoystickBg/MoveJoystick",
		"Camera/AnchorBottomRight/Weapons/MainWeapon",
		"Camera/AnchorBottomRight/Weapons/SubWeapon",
		"Camera/AnchorBottomRight/Skill",
		"Camera/AnchorBottomRight/Skill2",
		"Camera/AnchorBottomRight/Employ",
		"Camera/AnchorBottomRight/EmployCountTimer",
		"Camera/AnchorBottomRight/Support",
	};

	// The pause panel: its goal labels sit each in a row of its own, which PauseMono hides for a goal
	// the stage lacks.
	static readonly string[] PauseLayout =
	{
		"btn_quite", "btn_goon", "btn_opchange1", "btn_opchange2", "btn_opchange3", "BtnLabel",
		"BtnSelect", "BtnSelect2", "BtnSelect3", "btn_shakeclick",
		"task_1/lbl_task_1", "task_2/lbl_task_2", "task_3/lbl_task_3", "task_4/lbl_task_4",
	};

	// The story panel: the big dialogue (its mask steps it, its skip ends it) and the small one, both
	// hidden until a story shows one.
	static readonly string[] ChatLayout =
	{
		"chatBig/bg", "chatBig/mask", "chatBig/btn_skip", "chatBig/lbl_name", "chatBig/lbl_dialogue",
		"chatBig/ch1image", "chatBig/ch2image", "chatBig/ch3image", "chatBig/ch4image",
		"chatBig/ch1face", "chatBig/ch2face", "chatBig/ch3face", "chatBig/ch4face",
		"chatSmall/smallchatmask", "chatSmall/img_head", "chatSmall/lbl_name2", "chatSmall/lbl_dialogue2",
	};

	// The briefing's goal labels and award, and the win screen's goal review (labels, ticks, star,
	// award and its stamp): hidden until the code shows those of the stage's goals (the win screen's
	// level-up effect and tap sign too, until the girl levels up and the bars are done); the ready screen's
	// sweep button and panel too, until a stage that can be swept shows them.
	static readonly string[] ReadyHidden = { "lbl_task1", "lbl_task2", "lbl_task3", "lbl_task4", "goodsItem", "spr_get",
		"btn_rePress", "Panel_repress", "Mask", "BuySupportPanel", "spr_leftDown2" };
	// The ready screen whole: the supporter piece's buy dialog in BuySupportPanel, the second girl's
	// labels on spr_leftDown2 and the friend helper's on spr_middleDown (one shows in the other's place),
	// the supporter list in callSupportGirls and the chosen supporter's card (showSupportItem, which the
	// list copies) in supportGirl, as ReadyFightMono shows each in turn.
	static readonly string[] ReadyLayout =
	{
		"tex_buffIcon", "BuySupportPanel/Texture_supportIcon", "BuySupportPanel/btn_buyCanel", "BuySupportPanel/btn_buyOk",
		"callSupportGirls/btn_supportClose", "callSupportGirls/ScrollView/supportGrid", "taskInfo", "supportGirl/btn_callGirls",
		"supportGirl/showSupportItem/Sprite_Support_bg", "supportGirl/showSupportItem/lbl_supportName", "supportGirl/showSupportItem/lbl_supportNum",
		"supportGirl/showSupportItem/lbl_supportTip", "supportGirl/showSupportItem/Texture_supportHead",
		"supportGirl/showSupportItem/Texture_skill1", "supportGirl/showSupportItem/Texture_skill2", "taskTable", "spr_leftDown",
		"spr_leftDown2/lbl_defence2", "spr_leftDown2/lbl_hp2", "spr_leftDown2/lbl_attack2", "spr_leftDown2/lbl_grilName2",
		"spr_middleDown/lbl_friendPower", "spr_middleDown/lbl_friendRank", "spr_middleDown/lbl_friendName", "spr_middleDown/lbl_friendAdd",
		"lbl_defence", "lbl_hp", "lbl_attack", "lbl_grilName", "btn_goAttack",
	};
	// The stage briefing's difficulty buttons and drop slots: hidden until UIBriefReport shows those of the stage.
	static readonly string[] BriefHidden = { "BtnLevels/0", "BtnLevels/1", "BtnLevels/2", "BtnLevels/3",
		"DropContainers/0", "DropContainers/1", "DropContainers/2", "DropContainers/3" };
	static readonly string[] FightWinHidden =
	{
		"lbl_work1", "lbl_work2", "lbl_work3", "lbl_work4", "spr_check1", "spr_check2", "spr_check3", "spr_check4",
		"spr_star", "goodsItem", "spr_get",
		"LevelUpEffect", "lvlupText", "continu_ef",
	};
	// The closet: its buy dialog and the special-coin price stay hidden until a locked outfit is tapped.
	static readonly string[] ClosetHidden = { "closet/BuyClothManu", "closet/BuySpecialCoin" };
	// The equip setting: the back button of a slot's list, until a slot opens its list.
	static readonly string[] EquipSettingHidden = { "btn_BackToEquipSettingMain" };
	// The rooms screen: the supporters' unlock flag, until a locked supporter has her pieces.
	static readonly string[] MainGirlsHidden = { "supportCanClearFlag" };
	// The development screen: the draw's lightning (thunder_cylinder/cylinder) and star effect (LightStar), until a draw plays them.
	static readonly string[] DevHidden = { "thunder_cylinder/cylinder", "LightStar" };
	// A new item's or a rank-up's show (BreakThough): the new item's stamp (spr_GetGood) and the rank-up's part (Container), until BreakThoughMono shows the one of the item.
	static readonly string[] BreakHidden = { "spr_GetGood", "Container" };
	// The chat: the union tab's new-message mark, until a union message comes while the world tab shows.
	static readonly string[] PeopleChatHidden = { "unionNewTip" };
	// A recharge row: the member card's bought stamp (BuyFlag), which UIRechargeItem shows only on a member card's row.
	static readonly string[] RechargeItemHidden = { "BuyFlag" };
	// The VIP privilege page: each reward's pick mark (selectBg), until a choice reward is picked.
	static readonly string[] SpecialRightHidden = { "Rewards/0/selectBg", "Rewards/1/selectBg", "Rewards/2/selectBg", "Rewards/3/selectBg",
		"SelectRewards/0/selectBg", "SelectRewards/1/selectBg", "SelectRewards/2/selectBg", "SelectRewards/3/selectBg" };
	// The battle HUD: the boss bar's hit-recover flash (the first child of Hitrecover), until BossHPBar flashes it on a full gauge.
	static readonly string[] BattleUIHidden = { "Camera/AnchorTop/BossHPBar/Hitrecover/0" };

	// The activity panel: every child its code finds. The kinds' own parts sit in their sub-panels and stay
	// hidden until a chapter of that kind opens: the training cards' count (TopInfo), buy button and buy
	// dialog (BuyTrain), the score event's buttons, the limited stages' coins and attempts (LimitInfo), the
	// right-hand detail of kinds 5-8 (TowerActivity: the tower's part wig_tower, the maze's wig_maze, the climb's wig_credit,
	// its floors in its scroll view and the floor award's preview awardpan, hidden until a box is tapped).
	static readonly string[] ActivityLayout =
	{
		"btn_Back", "btn_rule", "ChapterScroll", "ChapterGrid", "subChapterScroll", "subChapterGrid", "img_ActivityBg",
		"lbl_title", "lbl_refresh", "MidActiveChapter", "Description",
		"TopInfo/lbl_TickCurrent", "btn_Buy", "BuyTrain/CancelBtn", "BuyTrain/ConfirmBtn", "BuyTrain/TxtRemain",
		"BuyTrain/DiamondCount", "BuyTrain/lbl_LabelLeft", "BuyTrain/spr_geticon", "BuyTrain/lbl_getcounts",
		"BuyTrain/lbl_titlebuymanu", "btn_rank", "btn_score",
		"LimitInfo/lbl_specoin", "LimitInfo/lbl_limitmax", "LimitInfo/lbl_limitcurrent",
		"TowerActivity/img_girlBg", "TowerActivity/lbl_tower_title", "TowerActivity/lbl_content", "TowerActivity/goodsGrid",
		"TowerActivity/btn_start/lbl_startlabel", "TowerActivity/wig_maze",
		"TowerActivity/wig_def/Scroll View/defchapgird", "TowerActivity/wig_def/lbl_defcount", "TowerActivity/wig_def/lbl_featcount",
		"TowerActivity/wig_tower/btn_scoreAward", "TowerActivity/wig_tower/icon_canGet", "TowerActivity/wig_tower/btn_reset",
		"TowerActivity/wig_tower/lbl_nowDifficulty", "TowerActivity/wig_tower/lbl_nowScore", "TowerActivity/wig_tower/lbl_reset",
		"TowerActivity/wig_tower/lbl_gate",
		"TowerActivity/wig_credit/Scroll View/creditgrid", "TowerActivity/wig_credit/awardpan/creditawardgrid",
		"TowerActivity/wig_credit/awardpan/btn_hidecreditaward", "TowerActivity/wig_credit/chancewig",
		"TowerActivity/wig_credit/btn_creditrank", "TowerActivity/wig_credit/lbl_credithard",
		"TowerActivity/wig_credit/lbl_creditfloor", "TowerActivity/wig_credit/lbl_topfloor",
	};
	static readonly string[] ActivityHidden = { "TopInfo", "btn_Buy", "BuyTrain", "btn_rank", "btn_score", "LimitInfo",
		"TowerActivity", "TowerActivity/wig_credit/awardpan" };

	// A tower score award's row (ScoreItem, in ScoreRewardPanel's rankGrid): its labels, its claim button
	// with the state sprite two levels under the row (RankRewardMono marks the row's mode through it), and
	// its reward slots 0..3 in goodsGrid, each with its icon img_goods, beside the pick's mark spr_choose;
	// the slots and the mark stay hidden until RankRewardMono shows those of the award and the pick.
	static readonly string[] ScoreItemLayout = { "lbl_score", "lbl_show", "btn_get/spr_state", "goodsGrid/0/img_goods",
		"goodsGrid/1/img_goods", "goodsGrid/2/img_goods", "goodsGrid/3/img_goods", "goodsGrid/spr_choose" };
	static readonly string[] ScoreItemHidden = { "goodsGrid/0", "goodsGrid/1", "goodsGrid/2", "goodsGrid/3", "goodsGrid/spr_choose" };

	// The loading screen: its background, tip and bar sit in activeManager, which StepPreLoading shows
	// while a load runs and hides when it ends.
	static readonly string[] PreLoadingLayout = { "activeManager/loadProgress", "activeManager/Texture_bg", "activeManager/Label_tips" };
	static readonly string[] PreLoadingHidden = { "activeManager" };

	// The login screen's server picker: the current server's labels on its button, and the list's parts
	// in serverList, which ServerMono shows in the button's place and hides when a server is picked.
	static readonly string[] ServerPanelLayout =
	{
		"btn_currentServer/lbl_currentId", "btn_currentServer/lbl_currentName", "btn_currentServer/lbl_currentState",
		"serverList/spr_Recommend", "serverList/lbl_recommendId", "serverList/lbl_recommendName", "serverList/lbl_recommendState",
		"serverList/serverView/serverGrid", "serverList/serverItem", "serverList/btn_close",
	};

	// The wheel of fortune: every child FortuneMono finds, the price tip's close button in the tip.
	static readonly string[] FortuneLayout =
	{
		"wheelwidgt", "lightwidgt", "btn_wheelclose", "btn_rollone", "btn_rollten", "lbl_luckylab", "lbl_wheelendtime",
		"costtip/btn_hidetip", "btn_costicon1", "btn_costicon2", "RollMask", "lbl_tenprice", "lbl_oneprice",
	};

	// The login screen: the notice's text, time and close button in notify, which UpdateNotifyMono
	// shows when btn_showNotify is tapped and hides on btn_ok.
	static readonly string[] StartviewLayout =
	{
		"Startview_btn", "bg_1", "bg_1_top", "AnchorBottomDown/lbl_version", "serverPanel", "UIAnchorLeftTop",
		"notify/btn_ok", "notify/lbl_notify", "notify/lbl_time", "btn_showNotify", "btn_playVideo",
	};
	// The notice, and the server picker's list, until their buttons open them.
	static readonly string[] StartviewHidden = { "notify", "serverPanel/serverList" };

	// The plugin screen whole: the picked plugin's name, levels and stats in slotinfowig, which SlotMono hides
	// when no plugin is picked, and the girl's three slots and their locks in girlslotwig, which it hides
	// for the storage grid (the warehouse's way in).
	static readonly string[] SlotLayout =
	{
		"btn_slotintensify", "btn_copy", "btn_sublime", "btn_changeslot", "btn_back", "slotstorewig", "slotstoregrid",
		"tex_slotgirl", "switchgirlmask", "slotinfowig/wig_slotprop", "slotinfowig/lbl_slotdes", "slotinfowig/lbl_slottitle",
		"slotinfowig/lbl_slotlvl", "slotinfowig/lbl_refinelvl", "slotinfowig/lbl_refineproperty", "slotinfowig/lbl_additattack",
		"slotinfowig/lbl_additdef", "slotinfowig/lbl_addithp", "slotinfowig/lbl_additarmor", "lbl_slotcapacity",
		"ani_ring1", "ani_ring2", "ani_ring3", "ani_ring4", "ani_ring5", "girlslotwig/slotwig1", "girlslotwig/slotwig2",
		"girlslotwig/slotwig3", "girlslotwig/slotlock2", "girlslotwig/slotlock3", "allgirlGrid", "slotformatpanel",
	};

	// A new item's or a rank-up's show, whole: the rank's before and after lines and the power icon in InfoWindow,
	// which BreakThoughMono shows only for a rank-up.
	static readonly string[] BreakLayout =
	{
		"lab_Weapon_Class", "lab_Weapon_NameInfo", "spr_BaseLV1", "spr_BaseLV2", "spr_BaseLV3", "spr_BaseLV4", "spr_BaseLV5",
		"InfoWindow/lab_Info_TopLab", "InfoWindow/lab_Info_BotLab", "InfoWindow/spr_Info_TopIcon", "spr_WeaponRank",
		"yiyou1", "yiyou2", "yiyou3", "yiyou4", "yiyou5", "Rank", "spr_GetGood", "Container", "img_Weapon", "BackGround",
	};

	// The alert: each button's label on its button, so a one-button alert shows no label of the other.
	static readonly string[] AlertLayout = { "btn_submit/lbl_sub", "btn_cancel/lbl_can", "bgMask", "lab_text" };

	// A daily quest's row: the go button's label on its button, so a finished quest, whose button DailyitemMono hides, shows no "go" label.
	static readonly string[] DailyitemLayout = { "btn_sub/lbl_complete", "tex_courseicon", "lbl_dailyname", "lbl_dailydes", "lbl_course", "lbl_devote" };
	// A union member's or applicant's row: each button's label on its button, so the player's own row, whose buttons UnionMainMono hides, shows no label of them.
	static readonly string[] UnionMemberLayout = { "tex_mainheadicon", "lbl_membername", "lbl_todaycontri", "lbl_allcontri", "lbl_lastlogin", "lbl_memberid",
		"lbl_memberrank", "spr_job", "spr_topbtn/lbl_topbtn", "spr_botbtn/lbl_botbtn" };

	// The prefabs whose parts in the lists above stay hidden until their code shows them.
	static readonly System.Collections.Generic.Dictionary<string, string[]> Hidden = new System.Collections.Generic.Dictionary<string, string[]>
	{
		{ "readyPanel", ReadyHidden }, { "BriefReport", BriefHidden }, { "fightWinPanel", FightWinHidden }, { "ClosetPanel", ClosetHidden },
		{ "UIEquipSetting", EquipSettingHidden },
		{ "MainGirls", MainGirlsHidden },
		{ "dev", DevHidden },
		{ "BreakThough", BreakHidden },
		{ "PeopleChatPanel", PeopleChatHidden },
		{ "RechargeItem", RechargeItemHidden },
		{ "ViewSpecialRight", SpecialRightHidden },
		{ "BattleUI", BattleUIHidden },
		{ "ScoreItem", ScoreItemHidden },
		{ "Startview", StartviewHidden },
		{ "TurnPreLoading", PreLoadingHidden },
	};

	static void LayOut(GameObject prefab)
	{
		if (Hidden.TryGetValue(prefab.name, out string[] hidden))
			foreach (string name in hidden) prefab.transform.Find(name).gameObject.SetActive(false);
		// The union donation panel: one tier under donategrid for each pair of Sysconf rows 40.. (two).
		if (prefab.name == "UnionDonatePanel") { prefab.transform.Find("donategrid/0"); prefab.transform.Find("donategrid/1"); }
		else if (prefab.name == "pausePanel") LayOutWhole(prefab, PauseLayout);
		else if (prefab.name == "readyPanel") LayOutWhole(prefab, ReadyLayout);
		else if (prefab.name == "ChatPanel")
		{
			LayOutWhole(prefab, ChatLayout);
			prefab.transform.Find("chatBig").gameObject.SetActive(false);
			prefab.transform.Find("chatSmall").gameObject.SetActive(false);
		}
		// The room: a present's icon follows the drag (NGUI's UIDragObject), and the girl, where a
		// present is let go, stands above the present list.
		else if (prefab.name == "GiftItem")
		{
			Transform icon = prefab.transform.Find("GiftSprite");
			icon.gameObject.AddComponent<UIDragObject>().target = icon;
		}
		else if (prefab.name == "RoomView") prefab.transform.Find("GirlArea").localPosition = new Vector3(0f, 300f, 0f);
		// The wheel of fortune, whole: the price tip's close button sits in the tip (costtip), which FortuneMono hides at its start.
		else if (prefab.name == "FortunePanel") LayOutWhole(prefab, FortuneLayout);
		// The rooms screen: one room button, red point, duty marker and completion flag for each of the three girls.
		else if (prefab.name == "MainGirls")
		{
			MainGirls view = prefab.GetComponent<MainGirls>();
			foreach (System.Collections.Generic.List<GameObject> list in new[] { view.EnterRoomButtons, view.redPoints, view.dutyings, view.CompleteFlags })
			{
				list[3].transform.parent = null;
				UnityEngine.Object.Destroy(list[3]);
				list.RemoveAt(3);
			}
		}
		else if (prefab.name == "UIEquipSetting") LayOutEquipSetting(prefab);
		// The friend screen: each list sits in a scroll view of its tab, as UIFriend reads a list's
		// grandparent as its tab (it draws only the open tab's list).
		else if (prefab.name == "FriendPanel")
		{
			UIFriend view = prefab.GetComponent<UIFriend>();
			view.MyFriendGridList.transform.SetParent(view.MyFriend.transform.Find("Scroll View"), false);
			view.CheckFriendGridList.transform.SetParent(view.CheckFriend.transform.Find("Scroll View"), false);
		}
		// An equip list row: its select button btn_EnterEquip carries the EnterEquipButton that
		// pEnterEquipButton names (the item id and weights the button's tap reads), and equipListItem,
		// which the list hides when it has fewer items than rows, is the row itself.
		else if (prefab.name == "EquipListItem")
		{
			EquipListItem row = prefab.GetComponent<EquipListItem>();
			row.pEnterEquipButton.transform.parent = null;
			UnityEngine.Object.Destroy(row.pEnterEquipButton.gameObject);
			row.pEnterEquipButton = row.btn_EnterEquip.GetComponent<EnterEquipButton>();
			row.equipListItem.transform.parent = null;
			UnityEngine.Object.Destroy(row.equipListItem);
			row.equipListItem = prefab;
			row.l_AttackLabel.transform.parent = row.AttackHit.transform;
			row.l_DefenseLabel.transform.parent = row.Defense.transform;
			row.l_HpLabel.transform.parent = row.Hp.transform;
		}
		// A support girl's row: her piece count, gauge and full-gauge mark (CanbeClear) sit in sliderObject and her line in talkObject,
		// which the row shows by whether she is unlocked.
		else if (prefab.name == "SupportGirlsItem")
		{
			SupportGirlsItem row = prefab.GetComponent<SupportGirlsItem>();
			row.girlNowPieceLabel.transform.parent = row.sliderObject.transform;
			row.girlPieceCountSlider.transform.parent = row.sliderObject.transform;
			row.girlTalkLabel.transform.parent = row.talkObject.transform;
			row.CanbeClear.transform.parent = row.sliderObject.transform;
		}
		else if (prefab.name == "ScoreItem")
		{
			LayOutWhole(prefab, ScoreItemLayout);
		}
		else if (prefab.name == "Alert") LayOutWhole(prefab, AlertLayout);
		else if (prefab.name == "Dailyitem") LayOutWhole(prefab, DailyitemLayout);
		else if (prefab.name == "UnionMemberItem") LayOutWhole(prefab, UnionMemberLayout);
		else if (prefab.name == "SlotPanel") LayOutWhole(prefab, SlotLayout);
		else if (prefab.name == "BreakThough") LayOutWhole(prefab, BreakLayout);
		else if (prefab.name == "Startview")
		{
			LayOutWhole(prefab, StartviewLayout);
			LayOutWhole(prefab.transform.Find("serverPanel").gameObject, ServerPanelLayout);
		}
		else if (prefab.name == "TurnPreLoading") LayOutWhole(prefab, PreLoadingLayout);
		// A floating text: its animation's end ends it (FloatPanel.Destroy).
		else if (prefab.name == "FloatPanel") prefab.AddComponent<FloatPanelEnd>();
		else if (prefab.name == "ActivityPanel")
		{
			LayOutWhole(prefab, ActivityLayout);
			// The climb's part is whole too: the code finds the preview's grid and button through it.
			prefab.transform.Find("TowerActivity/wig_credit").gameObject.isPlaceholder = false;
			foreach (string part in ActivityHidden) prefab.transform.Find(part).gameObject.SetActive(false);
		}
		// The time-up effect of a timed-wave battle: a skeleton with one clip, whose end goes on to the result.
		else if (prefab.name == "700044") prefab.AddComponent<SkeletonAnimation>().animationNames = new string[] { "animation" };
		// A supporter's feature movie (6001, 6003, 6005): a skeleton with one clip whose timeline
		// raises the hit ("hitArea") and the end of its screen effect ("screenEffectEnd"); it has
		// no box of its own, so the hit covers the screen.
		else if (prefab.name == "6001" || prefab.name == "6003" || prefab.name == "6005")
		{
			prefab.AddComponent<SkeletonAnimation>().animationNames = new string[] { "animation" };
			prefab.AddComponent<FeatureEvents>();
			prefab.isPlaceholder = false;
		}
		if (prefab.name != "BattleUI") return;
		foreach (string path in BattleUILayout) prefab.transform.Find(path);
		// The text roller's lines carry their typewriters, which TextRoller restarts for each line.
		for (int i = 0; i < 3; i++) prefab.transform.Find("Camera/AnchorTop/TextRollerInBattle/Grid/" + i).gameObject.AddComponent<TypewriterEffect>();
	}

	// A prefab whose every child the host gives: it makes no more (BaseMono.GetChild then finds the
	// nested ones deeper down); its children stay placeholders.
	static void LayOutWhole(GameObject prefab, string[] layout)
	{
		foreach (string path in layout) prefab.transform.Find(path);
		prefab.isPlaceholder = false;
	}

	// The equip setting: the slot cards it taps (mainTypeTableList) are the main table's items
	// (mainEquipType/tableItem/0..3), whose EquipTypeItem holds what the slot wears; a card carries
	// that script and its collider and no other (the code asks a tapped object for an EquipListItem
	// to tell a list row from a card). The girl's fight figures (girlsFightInfo) sit in the panel
	// GirlsFightInfoView that shows them, and the back button to the ready screen in fightView, which
	// shows when the screen is opened from there.
	static void LayOutEquipSetting(GameObject prefab)
	{
		UIEquipSetting view = prefab.GetComponent<UIEquipSetting>();
		GameObject slots = prefab.transform.Find("mainTypeTableList").gameObject;
		slots.transform.parent = null;
		UnityEngine.Object.Destroy(slots);
		view.mainTypeTableList.Clear();
		foreach (EquipTypeItem card in view.mainEquipType.GetComponent<EquipSettingMainTable>().tableItem)
		{
			card.gameObject.AddComponent<BoxCollider>();
			card.gameObject.isPlaceholder = false;
			view.mainTypeTableList.Add(card.gameObject);
		}
		view.girlsFightInfo.transform.parent = view.GirlsFightInfoView.transform;
		view.btn_BackToFightView.transform.parent = view.fightView.transform;
	}

	// The repo root: the first folder up from the program or the current directory that holds src/StreamingAssets.
	public static string FindRoot()
	{
		foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "src", "StreamingAssets"))) return d.FullName;
		return Directory.GetCurrentDirectory();
	}

	static void BuildScene()
	{
		GameObject root = new GameObject("UI Root");
		GameObject camera = Child(root, "Camera");
		camera.layer = 5;
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		foreach (string layer in new string[] { "uiLayer", "alertLayer", "messageLayer", "effectLayer" })
			Child(camera, layer).AddComponent<UIPanel>();
		Child(Child(camera, "bgLayer"), "bg").SetActive(false);
		Child(Child(root, "BgLayer"), "Camera").AddComponent<Camera>();
		GameObject live2D = Child(root, "Live2DCamera");
		live2D.tag = "Live2DCamera";
		live2D.AddComponent<Camera>().depth = 3.5f;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static void Run(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		if (command == "screen" && arg.Length == 0)
		{
			GameObject root = GameObject.Find("UI Root");
			if (root != null) Print(root.transform, "UI Root");
			// Screens that are UI roots of their own, as the battle HUD: the other roots that hold widgets.
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
			{
				Transform t = (Transform)o;
				if (t.parent == null && t.gameObject != root && t.gameObject.activeInHierarchy && t.GetComponentsInChildren<UIWidget>().Length > 0) Print(t, t.name);
			}
		}
		else if (command == "wait" && arg.Length > 0) EngineLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
		else if (command == "tap" || command == "press" || command == "release")
		{
			GameObject go = Target(arg);
			if (go == null) return;
			if (command == "tap") { UICamera.Click(go); EngineLoop.Tick(EngineLoop.FrameTime); }
			else UICamera.Press(go, command == "press");
		}
		else if (command == "drag" && arg.Length > 0) Drag(arg);
		else if (command == "type" && arg.Length > 0)
		{
			// The path may hold spaces: the shortest leading part that names an object is the path, the rest
			// the text.
			for (int i = arg.IndexOf(' '); ; i = arg.IndexOf(' ', i + 1))
			{
				if (i < 0) i = arg.Length;
				GameObject go = Walk(arg.Substring(0, i));
				if (go != null)
				{
					go.GetComponent<UIInput>().value = i < arg.Length ? arg.Substring(i + 1) : "";
					return;
				}
				if (i == arg.Length) break;
			}
			Console.WriteLine("no object " + arg);
		}
		else if (command == "joystick" && arg.Length > 0) Joystick(arg);
		else Console.WriteLine(Usage);
	}

	// drag PATH TARGETPATH: the target path starts at the first space after which the line goes on
	// with the name of a scene root (paths may hold spaces).
	static void Drag(string arg)
	{
		for (int i = arg.IndexOf(' '); i >= 0; i = arg.IndexOf(' ', i + 1))
		{
			string rest = arg.Substring(i + 1);
			foreach (Transform t in Children(null))
			{
				if (rest != t.name && !rest.StartsWith(t.name + "/")) continue;
				GameObject go = Target(arg.Substring(0, i));
				GameObject target = Target(rest);
				if (go == null || target == null) return;
				UICamera.Drag(go, target);
				EngineLoop.Tick(EngineLoop.FrameTime);
				return;
			}
		}
		Console.WriteLine(Usage);
	}

	// A finger on the battle's move pad: "joystick X Y" holds it pushed that way (x right, y up, each
	// -1 to 1) until "joystick 0 0" lets go.
	static void Joystick(string arg)
	{
		string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		UnityEngine.Object[] pads = UnityEngine.Object.FindObjectsOfType(typeof(EasyJoystick));
		if (pads.Length == 0 || xy.Length < 2)
		{
			Console.WriteLine("no joystick");
			return;
		}
		System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
		((EasyJoystick)pads[0]).JoystickTouch = new Vector2(float.Parse(xy[0], inv), float.Parse(xy[1], inv));
	}

	static GameObject Target(string path)
	{
		GameObject go = Walk(path);
		if (go == null) Console.WriteLine("no object " + path);
		return go;
	}

	// The active object at that path, or null. Each step is a name, or name[i] for the i-th (from 0)
	// of the active siblings of that name, as `screen` shows them. Only objects that are there: a
	// wrong path under a placeholder names nothing (GameObject.Find would make the child).
	static GameObject Walk(string path)
	{
		// A bare name: the first active object of that name anywhere (GameObject.Find makes none).
		if (path.IndexOf('/') < 0) return GameObject.Find(path);
		Transform cur = null;
		foreach (string step in path.TrimStart('/').Split('/'))
		{
			string name = step;
			int index = 0, b = step.LastIndexOf('[');
			if (b > 0 && step.EndsWith("]") && int.TryParse(step.Substring(b + 1, step.Length - b - 2), out index)) name = step.Substring(0, b);
			Transform next = null;
			foreach (Transform c in Children(cur))
				if (c.gameObject.activeSelf && c.name == name && index-- == 0) { next = c; break; }
			if (next == null) return null;
			cur = next;
		}
		return cur.gameObject.activeInHierarchy ? cur.gameObject : null;
	}

	// The children of t; of null, the scene's roots.
	static System.Collections.IEnumerable Children(Transform t)
	{
		if (t != null) return t;
		System.Collections.Generic.List<Transform> roots = new System.Collections.Generic.List<Transform>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
			if (((Transform)o).parent == null) roots.Add((Transform)o);
		return roots;
	}

	// A child's step in a path: its name, and [i] where active siblings share the name.
	static string Step(Transform parent, Transform child)
	{
		int index = 0, count = 0;
		foreach (Transform c in parent)
			if (c.gameObject.activeSelf && c.name == child.name) { if (c == child) index = count; count++; }
		return count > 1 ? child.name + "[" + index + "]" : child.name;
	}

	static void Print(Transform t, string path)
	{
		if (!t.gameObject.activeSelf) return;
		StringBuilder sb = new StringBuilder(path);
		// GetComponents, not GetComponent: on a placeholder GetComponent would add the component.
		UILabel label = One(t.GetComponents<UILabel>());
		if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		UISprite sprite = One(t.GetComponents<UISprite>());
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [sprite:").Append(sprite.spriteName).Append(']');
		// A bar partly filled (a skill button cooling down).
		if (sprite != null && sprite.fillAmount < 1) sb.Append(" [fill:").Append(sprite.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
		// A Spine figure (a unit on the battle field): where it stands.
		if (One(t.GetComponents<SkeletonAnimation>()) != null) sb.Append(" at ").Append(t.position.ToString());
		UITexture texture = One(t.GetComponents<UITexture>());
		if (texture != null && texture.mainTexture != null && !string.IsNullOrEmpty(texture.mainTexture.name)) sb.Append(" [texture:").Append(texture.mainTexture.name).Append(']');
		Console.WriteLine(sb.ToString());
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), path + "/" + Step(t, t.GetChild(i)));
	}

	static T One<T>(T[] components) where T : Component
	{
		return components.Length > 0 ? components[0] : null;
	}

	// The events on a feature movie's clip: the hit at 0.3 s, the screen effect's end at 0.8 s.
	class FeatureEvents : MonoBehaviour
	{
		float _time;

		void Update()
		{
			Spine.AnimationState state = GetComponent<SkeletonAnimation>().state;
			if (state.GetCurrent(0) == null) return;
			float last = _time;
			_time = state.GetCurrent(0).time;
			if (last < 0.3f && _time >= 0.3f) state.RaiseEvent(0, new Spine.Event(new Spine.EventData("hitArea")));
			if (last < 0.8f && _time >= 0.8f) state.RaiseEvent(0, new Spine.Event(new Spine.EventData("screenEffectEnd")));
		}
	}

	// The floating text's animation: it ends the text two seconds after the text shows.
	class FloatPanelEnd : MonoBehaviour
	{
		void Start()
		{
			Invoke("End", 2f);
		}

		void End()
		{
			GetComponent<FloatPanel>().Destroy();
		}
	}
}
