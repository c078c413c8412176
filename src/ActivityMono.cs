/*
 * Drives the activity screen. Start resolves the UI widgets, caches data tables and business
 * objects from the command channel, registers server-push listeners and then builds the chapter
 * list. Clicking a chapter either expands its scene list in place (ordinary chapter types) or
 * switches the right-hand panel to one of four views picked by ChapterID / 1000: 5 tower, 6
 * defence, 7 maze, 8 credit climb. Every fight path ends in GoToReady, which stores the chosen
 * scene in sceneDropBusinessObject and moves to the ready-fight module. Push notifications rebuild
 * whichever view is open, and OnDestroy unregisters every listener. SetChannel must run before
 * Start, because Start uses the channel straight away.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using GameHUD;

public class ActivityMono : BaseMono
{
	/// <summary>
	/// Command bus for table lookups, business objects, UI notifications and network requests; set
	/// only through SetChannel.
	/// </summary>
	private CommandChannel channel;
	private GameObject btn_Back;
	private GameObject btn_Buy;
	private GameObject btn_rank;
	private GameObject btn_score;
	//活动列表和子列表共用数据
	private GameObject TopInfo;
	private UILabel lbl_TickCurrent;
	private GameObject ChapterGrid;
	private GameObject subChapterScroll;
	private GameObject subChapterGrid;
	private GameObject ChapterScroll;
	/// <summary>
	/// True while the chapter list is interactive. OnClickChapter ignores clicks while it is false,
	/// and OnClickBack reads it to choose between leaving the module and returning to the list.
	/// </summary>
	private bool isShowChapter = true;
	/// <summary>
	/// Open chapters matching the current GameState.activityType, rebuilt by InitChapterList and
	/// kept in descending ChapterID order.
	/// </summary>
	private List<ProtoServerActivity> activityList = new List<ProtoServerActivity> ();
	private ActivityBusinessObject activityBusinessObject;
	private SceneBusinessObject sceneBusinessObject;
	private SceneDropBusinessObject sceneDropBusinessObject;
	private CountListBusinessObject countListBusiness;
	/// <summary>
	/// Scroll position saved when an ordinary chapter is focused, so that ReturnChapter can put the
	/// list back where it was.
	/// </summary>
	private Vector3 lastPos = Vector3.zero;
	private UITexture img_ActivityBg;
	private GameUserBusinessObject gameUserBusinessObject;
	private UILabel lbl_title;
	private GameObject lbl_refresh;
	//购买训练卡
	private GameObject BuyTrain;
	private UILabel TxtRemain;
	private UILabel DiamondCount;
	private GameObject CancelBtn;
	private GameObject ConfirmBtn;
	private UILabel lbl_LabelLeft;
	private UISprite spr_geticon;
	private UILabel lbl_getcounts;
	private UILabel lbl_titlebuymanu;
	//山寺限时
	private GameObject LimitInfo;
	private UILabel lbl_specoin;
	private UILabel lbl_limitmax;
	private UILabel lbl_limitcurrent;
	/// <summary>
	/// Set by ShowSceneList for type 4 chapters when the remaining meter count is above zero;
	/// OnClickGoReadyFight reads it to allow or refuse the fight.
	/// </summary>
	private bool isCanFight;
	/// <summary>
	/// Training-card price worked out in OnClickOpenBuyTrain and compared with the crystal balance
	/// in OnOkBuyTrain.
	/// </summary>
	private int payCrystal;
	//共用活动项
	private ProtoServerActivity currentChapterData;
	/// <summary>
	/// Raised just before a training-card purchase request, so that only the next user_notify shows
	/// the success message.
	/// </summary>
	private bool isBuy;
	//共用右侧详细、
	private GameObject MidActiveChapter;
	private GameObject TowerActivity;
	private UITexture img_girlBg;
	private GameObject btn_scoreAward;
	private GameObject btn_start;
	private UILabel lbl_startlabel;
	private GameObject btn_reset;
	private UILabel lbl_tower_title;
	private UILabel lbl_content;
	private UILabel lbl_nowDifficulty;
	private UILabel lbl_nowScore;
	private GameObject goodsGrid;
	private GameObject creditgrid;
	private UILabel lbl_reset;
	private GameObject icon_canGet;
	private UILabel lbl_gate;
	private GameObject btn_rule;
	private GameObject Description;

	//万古世界
	private GameObject wig_tower;
	//神社防卫战居合
	private GameObject wig_def;
	/// <summary>
	/// Container whose children are the defence scene entries, reused across calls to
	/// ShowDefActivity.
	/// </summary>
	private GameObject defchapgird;
	private UILabel lbl_defcount;
	private UILabel lbl_featcount;
	/// <summary>
	/// ChapterID / 1000 of the opened chapter. For example, ChapterID 5003 gives 5, the tower view.
	/// </summary>
	private int currentActivityType;
	/// <summary>
	/// Highlight sprites of the defence entries, filled by ShowDefActivity and cleared in
	/// ReturnChapter; OnClickDefScene keeps just one of them lit.
	/// </summary>
	private List<GameObject> allDefChoose = new List<GameObject>();
	/// <summary>
	/// Set by OnClickDefScene when the selected defence scene still has meter count left; checked
	/// before a type 6 fight.
	/// </summary>
	private bool isCanDef;

	//猫耳迷宫
	private GameObject  wig_maze;
	/// <summary>
	/// Labels for the player's maze points and remaining steps, refreshed on each ShowMazeActivity.
	/// </summary>
	private UILabel  lbl_mazescorenum;
	private UILabel  lbl_mazestepnum;
	private GameObject btn_paymazescore;
	private GameObject btn_buystep;
	private GameObject mazegrid;
	/// <summary>
	/// Maze floor table keyed by floor id and loaded once in Start; indexed with
	/// UserMazeProto.CurrentFloorId.
	/// </summary>
	private Dictionary <int,MazeData> mazefloordic;
	/// <summary>
	/// Maze event table keyed by event id; GenerateMazeCells attaches these records to cells.
	/// </summary>
	private Dictionary <int,MazeeventData> mazecelldic;
	private GameObject  wig_credit;
	/// <summary>
	/// Compared with the current floor id in RefreshMazeActivity to decide whether the reward grid
	/// is rebuilt.
	/// </summary>
	private int floorstay;
	/// <summary>
	/// Maze cell the player last selected; GoMazeEvent shows an alert and does nothing else while
	/// it is null.
	/// </summary>
	private GameObject selectedcell;
	/// <summary>
	/// When false, ShowMazeActivity keeps the existing reward grid. RefreshMazeActivity sets it
	/// from whether the floor changed.
	/// </summary>
	private bool needrefaward=true;
	/// <summary>
	/// Controls whether ArriveBoxEvent floats the gained items. GoMazeEvent turns it on and
	/// PayScoreShop turns it off.
	/// </summary>
	private bool isshowaward=true;

	/// <summary>
	/// Order matters: widget lookups first, then tables and business objects, then listeners, and
	/// InitChapterList last, because it can auto-open a chapter that needs all of them.
	/// </summary>
	void  Start ()
	{
		//设置主界面
		wig_tower = GetChild (self, "wig_tower");
		// Defence widgets are found anywhere under this object by name; the tower reward icon at
		// 154 is searched under wig_tower only.
		wig_def = GetChild(self,"wig_def");
		defchapgird = GetChild(self,"defchapgird");
		lbl_defcount = GetChildComponent<UILabel>(self,"lbl_defcount");
		lbl_featcount = GetChildComponent<UILabel>(self,"lbl_featcount");

		// Raised for as long as this screen exists; OnDestroy lowers it again.
		UIBriefReport.isBRFlag = true;
		btn_Back = GetChild (self, "btn_Back");
		btn_Buy = GetChild (self, "btn_Buy");
		btn_rank = GetChild (self, "btn_rank");
		btn_score = GetChild (self, "btn_score");
		TopInfo = GetChild (self, "TopInfo");
		ChapterGrid = GetChild (self, "ChapterGrid");

        ChapterScroll = GetChild(self, "ChapterScroll");
        subChapterScroll = GetChild(self, "subChapterScroll");
		subChapterGrid = GetChild (self, "subChapterGrid");
		lbl_TickCurrent = GetChildComponent<UILabel> (self, "lbl_TickCurrent");
		img_ActivityBg = GetChildComponent<UITexture> (self, "img_ActivityBg");
		lbl_title = GetChildComponent<UILabel> (self, "lbl_title");
		lbl_refresh = GetChild (self, "lbl_refresh");
		LimitInfo = GetChild (self, "LimitInfo");
		lbl_specoin = GetChildComponent<UILabel> (self, "lbl_specoin");
		lbl_limitmax = GetChildComponent<UILabel> (self, "lbl_limitmax");
		lbl_limitcurrent = GetChildComponent<UILabel> (self, "lbl_limitcurrent");
		//购买训练卡
		BuyTrain = GetChild (self, "BuyTrain");
		CancelBtn = GetChild (self, "CancelBtn");
		ConfirmBtn = GetChild (self, "ConfirmBtn");
		TxtRemain = GetChildComponent<UILabel> (self, "TxtRemain");
		DiamondCount = GetChildComponent<UILabel> (self, "DiamondCount");
		lbl_LabelLeft = GetChildComponent<UILabel> (self, "lbl_LabelLeft");
		spr_geticon = GetChildComponent<UISprite> (self, "spr_geticon");
		lbl_getcounts = GetChildComponent<UILabel> (self, "lbl_getcounts");
		lbl_titlebuymanu = GetChildComponent<UILabel> (self, "lbl_titlebuymanu");


		//设置子面板
		MidActiveChapter = GetChild (self, "MidActiveChapter");
		TowerActivity = GetChild (self, "TowerActivity");
		img_girlBg = GetChildComponent<UITexture> (self, "img_girlBg");
		btn_scoreAward = GetChild (self, "btn_scoreAward");
		btn_start = GetChild (self, "btn_start");
		lbl_startlabel = GetChildComponent<UILabel>(self, "lbl_startlabel");
		btn_reset = GetChild (self, "btn_reset");
		goodsGrid = GetChild (self, "goodsGrid");
		creditgrid = GetChild (self, "creditgrid");
		lbl_tower_title = GetChildComponent<UILabel> (self, "lbl_tower_title");
		lbl_content = GetChildComponent<UILabel> (self, "lbl_content");
		lbl_nowDifficulty = GetChildComponent<UILabel> (self, "lbl_nowDifficulty");
		lbl_nowScore = GetChildComponent<UILabel> (self, "lbl_nowScore");
		lbl_reset = GetChildComponent<UILabel> (self, "lbl_reset");
		Description = GetChild (self, "Description");
		// Scoped to wig_tower, so a same-named object elsewhere in the hierarchy is not picked up.
		icon_canGet = GetChild (wig_tower, "icon_canGet");
		lbl_gate = GetChildComponent<UILabel> (self, "lbl_gate");
		btn_rule = GetChild (self, "btn_rule");
		// The rule button stays hidden until one of the special activity views turns it on and
		// binds its data.
		btn_rule.SetActive (false);
		//积分冲刺
		wig_maze = GetChild (self, "wig_maze");
		wig_credit = GetChild (self, "wig_credit");
		// Maze controls are looked up inside wig_maze.
		btn_paymazescore =  GetChild(wig_maze,"btn_paymazescore");
		btn_buystep = GetChild(wig_maze,"btn_buystep");
		mazegrid = GetChild(wig_maze,"mazegrid");
		lbl_mazescorenum =  GetChildComponent<UILabel>(wig_maze,"lbl_mazescorenum");
		lbl_mazestepnum =  GetChildComponent<UILabel>(wig_maze,"lbl_mazestepnum");


		// Both maze tables are fetched whole; later code indexes them directly, so the ids it uses
		// must exist in them.
		mazecelldic = channel.PostCommand ("getSystemDataList",new object[]{(int)EXCEL.MAZEEVENT}) as Dictionary <int,MazeeventData>;
		mazefloordic= channel.PostCommand ("getSystemDataList",new object[]{(int)EXCEL.MAZE}) as Dictionary <int,MazeData>;



		// Business objects are fetched once and cached for the whole life of the screen.
		countListBusiness = channel.PostCommand ("getBusiness", new object[]{"countList"}) as CountListBusinessObject;
		activityBusinessObject = channel.PostCommand ("getBusiness", new object[]{"activity"}) as ActivityBusinessObject;
		gameUserBusinessObject = channel.PostCommand ("getBusiness", new object[]{"user"}) as GameUserBusinessObject;
		sceneBusinessObject = channel.PostCommand ("getBusiness", new object[]{"scene"}) as SceneBusinessObject;
		sceneDropBusinessObject = channel.PostCommand ("getBusiness", new object[]{"sceneDrop"}) as SceneDropBusinessObject;
		// Back, buy and score-award buttons are bound once here. Other buttons are rebound each
		// time a view is shown.
		UIEventListener.Get (btn_Back).onClick = OnClickBack;
		UIEventListener.Get (btn_Buy).onClick = OnClickOpenBuyTrain;
		UIEventListener.Get (btn_scoreAward).onClick=OnClickShowRank;

		// Every listener added here is removed in OnDestroy. "scenes_notify" is added only on
		// demand, in ResetRandomScene and ReviveRandomScene.
		channel.AddDataListener ("user_notify", UpdateUserInfo);
		channel.AddDataListener ("employNotify", EmployListBack);
		channel.AddDataListener("get_scoreawardlist", OpenScoreAward);
		channel.AddDataListener("get_scoreaward", GetAwardBack);
		channel.AddDataListener("refresh_maze_activity", RefreshMazeActivity);
		channel.AddDataListener("arrive_box_event", ArriveBoxEvent);
		channel.AddDataListener("credit_back", CreditBack);
		// Fills the shared background texture behind every view.
		channel.PostCommand ("setUITexture", new object[]{ img_ActivityBg, "bg_background_map" });
		// Only the title depends on the list kind: activityType 1 gets the 日常 title and any other
		// value gets 活动. Both branches hide lbl_refresh.
		if (GameState.activityType == 1) {
			lbl_title.text = GameTools.ToLanguage ("日常");
			NGUITools.SetActive (lbl_refresh, false);
		} else {
			lbl_title.text = GameTools.ToLanguage ("活动");
			NGUITools.SetActive (lbl_refresh, false);
		}
	
		// Builds the list last; this may immediately reopen the chapter of the last remembered
		// scene.
		InitChapterList ();
	}
	/// <summary>
	/// Opens the score reward panel locally; the argument is ignored, so null is passed.
	/// </summary>
	private void OnClickShowRank(GameObject btn)
	{
		SoundManager.PlaySound (4132);
		OpenScoreAward (null);
	}
	/// <summary>
	/// Reads the ActivityData that a special view stored on btn_rule, and opens the advert panel
	/// only when Const.siteShow is non-zero and goTo is non-empty.
	/// </summary>
	private void ShowActInfos(GameObject btn)
	{
		SoundManager.PlaySound (4132);
		//点击规则
		string goTo = ((ActivityData)GetUIData (btn).data).goTo;

		if (Const.siteShow != 0 && !string.IsNullOrEmpty (goTo)) {
			channel.Notify ("showAdvPanel", new object[]{goTo});
		}
	}
	
	//打开奖励面板
	private object OpenScoreAward(object[] values)
	{
		// Each call adds a fresh ScoreRewardPanel child and hands it the current chapter id; it
		// also runs when "get_scoreawardlist" arrives.
		GameObject rankPanel = AddChild(this.gameObject, "ScoreRewardPanel");
		RankRewardMono rankMono = rankPanel.AddComponent<RankRewardMono>();
		rankMono.SetChannel (channel,currentChapterData.ChapterID);
		return null;
	}
	//更新用户数据
	private object UpdateUserInfo(object[] values)
	{
		// Acts only after a purchase started in OnOkBuyTrain. The flag is cleared first, so later
		// user notifications do not repeat the message.
		if (isBuy) {
			isBuy = false;
			lbl_TickCurrent.text = gameUserBusinessObject.gameUserProto.TrainCardNum.ToString ();
			FloatPanelManager.Instance.Show (GameTools.ToLanguage ("购买成功，训练卡+1"));
		}
		return null;
	}
	//打开购买训练卡界面
	private void OnClickOpenBuyTrain(GameObject btn)
	{
		// Reuses the shared BuyTrain panel for two purchases: training cards for type 1 chapters
		// and climb challenges for type 8. Other types do nothing.
		SoundManager.PlaySound (4132);
		if (currentActivityType == 1) {
			// Ten cards is treated as full, and the purchase panel is not opened.
			if (gameUserBusinessObject.gameUserProto.TrainCardNum == 10) {
				//训练卡满了
				Alert.Show (60008);
			} else {
				NGUITools.SetActive (BuyTrain, true);
				// Price grows by 50 for each card bought today: with TrainCardBuyNum 2 it is 50 ×
				// 3 = 150.
				payCrystal = 50 * (gameUserBusinessObject.gameUserProto.TrainCardBuyNum + 1);
				lbl_LabelLeft.text = GameTools.ToLanguage ("今日已购买次数");
				spr_geticon.spriteName = "activity_strike_icon";
				spr_geticon.MakePixelPerfect ();
				lbl_titlebuymanu.text = GameTools.ToLanguage ("训练卡购买");
				TxtRemain.text = gameUserBusinessObject.gameUserProto.TrainCardBuyNum.ToString ();
				DiamondCount.text = payCrystal.ToString ();
				//初始化按键
				UIEventListener.Get (CancelBtn).onClick = OnCanelBuyTrain;
				// Confirm is rebound on every open, because the type 8 branch points it at
				// BuyChallengeTime instead.
				UIEventListener.Get (ConfirmBtn).onClick = OnOkBuyTrain;
			}
		} else if (currentActivityType == 8) {
			NGUITools.SetActive (BuyTrain, true);
			lbl_LabelLeft.text = string.Empty;
			TxtRemain.text = string.Empty;
			spr_geticon.spriteName = "credit_img_full";
			spr_geticon.MakePixelPerfect ();
			lbl_titlebuymanu.text = GameTools.ToLanguage ("挑战次数购买");
			// The challenge price shown is the text value of system config entry 49, displayed
			// as-is.
			SysconfData conf = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.SYSCONF, 49}) as SysconfData;
			DiamondCount.text = conf.value;
			UIEventListener.Get (CancelBtn).onClick = OnCanelBuyTrain;
			UIEventListener.Get (ConfirmBtn).onClick = BuyChallengeTime;
			
		}
	}
	//购买训练卡取消
	private void OnCanelBuyTrain(GameObject btn)
	{
		// Closes the purchase panel without sending any request.
		SoundManager.PlaySound (4115);
		NGUITools.SetActive (BuyTrain, false);
	}
	//购买训练卡确认
	private void OnOkBuyTrain(GameObject btn)
	{
		SoundManager.PlaySound (4132);
		// Rechecks the card cap and crystal balance at confirm time before any request is sent.
		if (gameUserBusinessObject.gameUserProto.TrainCardNum == 10) {
			//训练卡满了
			Alert.Show (60008);
			return;
		}
		if (gameUserBusinessObject.gameUserProto.crystal < payCrystal) {
			//钻石不足
			Alert.Show (30007);
			return;
		}
		//通知后台扣取钻石
		isBuy = true;
		// isBuy is already set, so the following user_notify shows the success text and the new
		// card count.
		channel.Net.HTTP_BUY_TRAINCARD ();
		// The panel closes at once, without waiting for the server reply.
		NGUITools.SetActive (BuyTrain, false);
	}
	//后退按钮点击
	private void OnClickBack(GameObject btn)
	{
		// lbl_refresh is hidden whichever way the back button leads.
		SoundManager.PlaySound (4132);
		NGUITools.SetActive (lbl_refresh, false);
		// From the chapter list, back removes this module and switches to the strike module; from
		// an opened chapter it returns to the list.
		if (isShowChapter) {
			//删除model
			channel.PostCommand ("moduleRemove", new object[]{ ModuleConst.MODULE_ACTIVITY });
			// Removal is requested before the module change is notified.
			channel.Notify ("changeModule", new object[]{ModuleConst.MODULE_STRIKE});
		} else {
			ReturnChapter ();
		}
	}

	private void OnClickClose(GameObject btn)
	{

	}

	//初始化章节列表
	private void InitChapterList()
	{
        // Keeps activities with ChapterID > 0, open set and SurplusTime > 0, and only when their
        // chapter's isdaily equals GameState.activityType.
        isShowChapter = true;
        activityList.Clear();
        for (int i = 0; i < activityBusinessObject.GetActivityIDs().Count; i++)
        {
            ProtoServerActivity sa = activityBusinessObject.GetActivityByID(activityBusinessObject.GetActivityIDs()[i]);
            //属于章节才显示按钮
            if (sa.ChapterID > 0 && sa.open && sa.SurplusTime > 0)
            {
                ChapterData data = channel.PostCommand("getSystemData", new object[] { (int)EXCEL.CHAPTER, sa.ChapterID }) as ChapterData;
                if (data.isdaily == GameState.activityType)
                {
                    activityList.Add(sa);
                }
            }
        }
        //排序活动
        activityList.Sort(ListSort);
        //由大排序
        activityList.Reverse();
        // Ends up holding the item of the last remembered scene, if any; when several match, the
        // last one in the sorted order wins.
        GameObject toClick = null;
        // Builds one list item per kept activity, stores the activity on it for the click handler,
        // and fills it with InitChapterItem.
        for (int i = 0; i < activityList.Count; i++)
        {
            ProtoServerActivity sa = activityList[i];
            GameObject item = AddChild(ChapterGrid, "spr_Chapter_item");
            GetUIData(item).data = sa;
            InitChapterItem(item);
            // Remembered scene ids map to chapters in two ways. When id / 1000000 is 8 the chapter
            // is id / 1000 (8001005 → 8001); otherwise it is id / 100 (500301 → 5003).
            if (sceneDropBusinessObject.activityLastSceneID / 1000000 == 8)
            {
                if (sa.ChapterID == sceneDropBusinessObject.activityLastSceneID / 1000)
                {
                    toClick = item;
                }
            }
            else if (sceneDropBusinessObject.activityLastSceneID > 0 && sa.ChapterID == sceneDropBusinessObject.activityLastSceneID / 100)
            {
                toClick = item;
            }
        }

        // The grid is laid out before any scroll restore, so the restored offset lines up with the
        // new item positions.
        ChapterGrid.GetComponent<UIGrid>().Reposition();
        if (toClick != null)
        {
            // Restores the scroll offset that OnClickChapter saved, keeping the clip offset and
            // the panel position consistent, before reopening that chapter.
            ChapterScroll.transform.localPosition = new Vector3(sceneDropBusinessObject.chapterScrollX,0,0);
            ChapterScroll.GetComponent<UIPanel>().clipOffset = new Vector2(sceneDropBusinessObject.chapterScrollX * -1, 0);
            OnClickChapter(toClick);
        }
        else
        {
            // No matching chapter is open any more, so the remembered scene is dropped.
            sceneDropBusinessObject.activityLastSceneID = 0;
        }
    }

	//章节列表排序方法
	private int ListSort(ProtoServerActivity a1,ProtoServerActivity a2)
	{
		// Ascending ChapterID; InitChapterList reverses the result to get descending order.
		return a1.ChapterID.CompareTo(a2.ChapterID);
	}

	//初始化章节子项
	private void InitChapterItem(GameObject item)
	{
		// Labels and thumbnail come from the CHAPTER table row for the activity's ChapterID.
		ProtoServerActivity sa = (ProtoServerActivity)GetUIData (item).data;
		ChapterData data = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.CHAPTER, sa.ChapterID}) as ChapterData;
		GetChildComponent<UILabel> (item, "lbl_AvtiveName").text = data.name;
		channel.PostCommand ("setUITexture", new object[]{ item.GetComponent<UITexture> (), data.thumbIconID.ToString (), 1});
		UIEventListener.Get (item).onClick = OnClickChapter;
		// SurplusTime is in seconds. Above 2592000 (30 days) it shows as long-term; above 86400 as
		// whole days (200000 → 2); above 3600 as hours; from 1 to 119 as "1" minute; from 120 to
		// 3600 as minutes (3600 → 60); zero or below as closed.
		if (sa.SurplusTime > 2592000) {
			GetChildComponent<UILabel> (item, "lbl_time").text = "";
			GetChildComponent<UILabel> (item, "lbl_unit").text = GameTools.ToLanguage ("长期");
		} else if (sa.SurplusTime > 24 * 3600) {
			GetChildComponent<UILabel> (item, "lbl_time").text = (sa.SurplusTime / 24 / 3600).ToString ();
			GetChildComponent<UILabel> (item, "lbl_unit").text = GameTools.ToLanguage ("天");
		} else if (sa.SurplusTime > 3600) {
			GetChildComponent<UILabel> (item, "lbl_time").text = (sa.SurplusTime / 3600).ToString ();
			GetChildComponent<UILabel> (item, "lbl_unit").text = GameTools.ToLanguage ("小时");
		} else if (sa.SurplusTime > 0 && sa.SurplusTime < 120) {
			GetChildComponent<UILabel> (item, "lbl_time").text = "1";
			GetChildComponent<UILabel> (item, "lbl_unit").text = GameTools.ToLanguage ("分");
		} else if (sa.SurplusTime >= 120) {
			GetChildComponent<UILabel> (item, "lbl_time").text = (sa.SurplusTime / 60).ToString ();
			GetChildComponent<UILabel> (item, "lbl_unit").text = GameTools.ToLanguage ("分");
		} else {
			GetChildComponent<UILabel> (item, "lbl_time").text = GameTools.ToLanguage ("已关闭");
			GetChildComponent<UILabel> (item, "lbl_unit").text = "";
		}
	}

	//点击活动章节
	private void OnClickChapter(GameObject btn)
	{
        //点击章节之后锁定列表页面
        if (!isShowChapter)
        {
            // Once a chapter is open the list is locked, so a second click cannot open another
            // chapter on top of it.
            return;
        }
        SoundManager.PlaySound(4132);
        // Locks the list before any branch runs, so an auto-open from InitChapterList also locks
        // it.
        isShowChapter = false;
        // Saved so InitChapterList can restore the scroll position when it reopens this chapter
        // later.
        sceneDropBusinessObject.chapterScrollX = ChapterScroll.transform.localPosition.x;
        ProtoServerActivity sa = (ProtoServerActivity)GetUIData(btn).data;
        currentChapterData = sa;
        currentActivityType = sa.ChapterID / 1000;
        //检查活动类型并初始化
        if (sa.ChapterID / 1000 == 5)
        {
            // Types 5 to 8 hide the top bar and buy button and replace the right-hand panel
            // instead of expanding the list.
            NGUITools.SetActive(lbl_refresh, false);
            NGUITools.SetActive(TopInfo, false);
            NGUITools.SetActive(btn_Buy, false);
            ShowTowerActivity(sa);
        }
        else if (sa.ChapterID / 1000 == 6)
        {
            NGUITools.SetActive(lbl_refresh, false);
            NGUITools.SetActive(TopInfo, false);
            NGUITools.SetActive(btn_Buy, false);
            ShowDefActivity(sa);
        }
        else if (sa.ChapterID / 1000 == 7)
        {
            NGUITools.SetActive(lbl_refresh, false);
            NGUITools.SetActive(TopInfo, false);
            NGUITools.SetActive(btn_Buy, false);
            ShowMazeActivity(sa);
        }
        else if (sa.ChapterID / 1000 == 8)
        {
            NGUITools.SetActive(lbl_refresh, false);
            NGUITools.SetActive(TopInfo, false);
            NGUITools.SetActive(btn_Buy, false);
            ShowCreditActivity(sa);
        }
        else
        {
            // Ordinary chapters: remember the scroll position, then move the clicked item into
            // grid coordinates so that it stays in place visually when the scroll view is reset.
            lastPos = ChapterScroll.transform.localPosition;
            btn.transform.localPosition += ChapterScroll.transform.localPosition;
            ChapterScroll.GetComponent<UIScrollView>().ResetPosition();
            if (btn.transform.localPosition.x != 0)
            {
                // Slides the item to x = 0 at 500 units per second; an item at x 250 takes 0.5 s.
                iTween.MoveTo(btn, iTween.Hash("islocal", true, "x", 0, "time", Mathf.Abs(btn.transform.localPosition.x) / 500));
            }
            // Hides every other chapter item; ReturnChapter turns them back on.
            for (int i = 0; i < ChapterGrid.transform.childCount; i++)
            {
                GameObject item = ChapterGrid.transform.GetChild(i).gameObject;
                if (btn != item)
                {
                    NGUITools.SetActive(item, false);
                }
            }
            ShowSceneList(sa);
        }
        // Cleared after each open, so the remembered scene triggers an auto-open only once.
        sceneDropBusinessObject.activityLastSceneID = 0;
        
    }

	//显示章节下级列表
	private void ShowSceneList(ProtoServerActivity sa)
	{
		//初始化
		ClearTable ();
		// Type 1 shows the training-card bar, type 3 the rank and score buttons, and type 4 the
		// limit counter with its coin balance.
		if (sa.ChapterID / 1000 == 1) {
			NGUITools.SetActive (lbl_refresh, true);
			NGUITools.SetActive (TopInfo, true);
			NGUITools.SetActive (btn_Buy, true);
			lbl_TickCurrent.text = gameUserBusinessObject.gameUserProto.TrainCardNum.ToString ();
		} else if (sa.ChapterID / 1000 == 3) {
			NGUITools.SetActive (btn_rank, true);
			NGUITools.SetActive (btn_score, true);
		} else if (sa.ChapterID / 1000 == 4) {
			NGUITools.SetActive (lbl_refresh, false);
			NGUITools.SetActive (LimitInfo, true);
			lbl_specoin.text = gameUserBusinessObject.gameUserProto.shancoin.ToString ();
			ActivityData data = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.ACTIVITY, sa.id}) as ActivityData;
			// Remaining fights = meter − used count. With meter 5 and 2 used the labels read "3"
			// and "/5", and isCanFight becomes true.
			int max = (data.meter);
			
			lbl_limitcurrent.text = (max - countListBusiness.GetCountByID (data.meterdataID).num).ToString ();
			lbl_limitmax.text = "/" + max;
			if (max - countListBusiness.GetCountByID (data.meterdataID).num > 0) {
				isCanFight = true;
			} else {
				isCanFight = false;
			}
		}
		//把子面板按钮全部加进来
		Dictionary <int,SceneData> datas = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.SCENEDATA, -1}) as Dictionary <int,SceneData>;
		// Scene ids are ChapterID × 100 + n starting at n = 1; chapter 1002 gives 100201, 100202
		// and so on.
		int currentLevelID = sa.ChapterID * 100 + 1;
		// Stops at the first id missing from the scene table or from the player's scenes, so only
		// a consecutive run of unlocked scenes is listed.
		while (datas.ContainsKey (currentLevelID)) {
			if (sceneBusinessObject.GetSceneById (currentLevelID) != null) {
				GameObject item = AddChild (subChapterGrid, "spr_SubChapter_item");
				GetUIData (item).data = datas [currentLevelID];
				InitSceneItem (item);
				ProtoUserScene scene = sceneBusinessObject.GetSceneById (currentLevelID);
				// starMark 1 and 2 pick their own sprites; any other value, including 0, shows the
				// three-star sprite.
				switch (scene.starMark) {
				case 1:
					GetChildComponent<UISprite> (item, "spr_Star").spriteName = "checkpoint_star1";
					break;
				case 2:
					GetChildComponent<UISprite> (item, "spr_Star").spriteName = "checkpoint_sta2";
					break;
				default:
					GetChildComponent<UISprite> (item, "spr_Star").spriteName = "checkpoint_star3";
					break;
				}
				
				UIEventListener.Get (item).onClick = OnClickGoReadyFight;
				currentLevelID++;
			} else {
				break;
			}
		}
		// Lays out the new items before the slide-in.
		subChapterGrid.GetComponent<UIGrid> ().Reposition ();
		// MoveFrom animates the grid from world x 2 back to its laid-out place over 1.5 s;
		// ClearTable stops this tween and resets the position.
		iTween.MoveFrom (subChapterGrid, iTween.Hash ("islocal", false, "x", 2, "time", 1.5));
	}
	
	//初始化子场景
	private void InitSceneItem(GameObject item)
	{
		// Energy, gold and cost labels come from the BATTLESCENE row of the scene's easyID.
		SceneData data = (SceneData)GetUIData (item).data;
		GetChildComponent<UILabel> (item, "lbl_Topic").text = data.name;
		GetChildComponent<UILabel> (item, "lbl_TopDescri").text = data.descript;
		BattlesceneData battleScene = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.BATTLESCENE,data.easyID}) as BattlesceneData;
		GetChildComponent<UILabel> (item, "lbl_Energy").text = battleScene.extraExp.ToString ();
		GetChildComponent<UILabel> (item, "lbl_Gold").text = battleScene.coin.ToString ();
		GetChildComponent<UILabel> (item, "lbl_Cost").text = battleScene.costPower.ToString ();
		GetChildComponent<UILabel> (item, "lbl_lvl").text = GetSceneLevel (data).ToString ();
		//奖励物品
		GameObject goodsGrid = GetChild (item, "goodsGrid");
		// Only the first two entries of the comma-separated award list are shown; empty entries
		// are skipped.
		string[] awards = data.awardIcon.Split (',');
		if (awards.Length >= 1 && !string.IsNullOrEmpty(awards[0])) {
			GameObject good1 = AddChild (goodsGrid, "goodsItem");
			ShowRewardItem (good1, int.Parse (awards [0]));
		}
		if (awards.Length >= 2 && !string.IsNullOrEmpty(awards[1])) {
			GameObject good2 = AddChild (goodsGrid, "goodsItem");
			ShowRewardItem (good2, int.Parse (awards [1]));
		}
		goodsGrid.GetComponent<UIGrid> ().Reposition ();
	}
	//获取等级，特殊处理随机生成的关卡
	private int GetSceneLevel(SceneData data)
	{
		// Normally the battle scene's fixed level is shown.
		BattlesceneData battleScene = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.BATTLESCENE,data.easyID}) as BattlesceneData;
		int level = battleScene.sceneLevel;
		// Type 202 scenes show the player's own stage instead of the table level.
		if (battleScene.type == 202) {
			return GetUserScene(data).stage;
		}
		return level;
	}
	//获取玩家自己的关卡信息
	private ProtoUserScene GetUserScene(SceneData data)
	{
		// Fetches the scene business object anew on each call and returns the player's record for
		// data.id.
		SceneBusinessObject sceneBusiness = channel.PostCommand ("getBusiness", new object[]{"scene"}) as SceneBusinessObject;
		return sceneBusiness.GetSceneById (data.id);
	}

	//奖励显示
	private void ShowRewardItem(GameObject goodItem, int id, int num = 0)
	{
		// The item id's table type decides where the icon, star mark and addition level come from;
		// only weapon, outfit and addon rows carry an addition level.
		int type = Util.GetExcelType (id);
		//查找物品
		string icon = string.Empty;
		int mark = 0;
		int additionlv = 0;
		switch (type) {
		case (int)EXCEL.WEAPON:
			WeaponData weapon = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.WEAPON,id}) as WeaponData;
			icon = weapon.thumbIconID;
			mark = weapon.starLevel;
			additionlv = weapon.additionLevel;
			break;
		case (int)EXCEL.OUTFIT:
			OutfitData outfit = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.OUTFIT,id}) as OutfitData;
			icon = outfit.thumbIconID;
			mark = outfit.starLevel;
			additionlv = outfit.additionLevel;
			break;
		case (int)EXCEL.ADDONS:
			AddonsData addons = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.ADDONS,id}) as AddonsData;
			icon = addons.thumbIconID;
			mark = addons.starLevel;
			additionlv = addons.additionLevel;
			break;
		case (int)EXCEL.ITEM:
			ItemData item = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.ITEM,id}) as ItemData;
			icon = item.icon;
			mark = item.starLevel;
			break;
		case (int)EXCEL.NEWSLOT:
			NewslotData newSlot = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.NEWSLOT,id}) as NewslotData;
			icon = newSlot.icon;
			mark = newSlot.starLevel;
			break;
		default:
			break;
		}
		// An id whose type has no icon lookup leaves icon empty, and the whole slot is destroyed.
		if (icon != string.Empty) {
			InitGoodsItem (goodItem,icon,mark,num,type,additionlv);
			//添加按钮事件
			GameObject img = GetChild(goodItem, "img_goods");
			// The id is stored on the image so ShowTips can open its tooltip.
			GetUIData(img).data = id;
			UIEventListener.Get(img).onClick = ShowTips;
		} else {
			//没物品赶紧删掉
			NGUITools.Destroy(goodItem);
		}


	}

	//猫耳迷宫关卡战斗
	private void MazeFightEvent(int said)
	{
		// Maze fight events carry a scene id; the scene's easyID is used as the gate.
		SceneData sd= channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.SCENEDATA,said}) as SceneData;
		GoToReady (sd.id, sd.easyID);
	}
	//点击开始战斗
	private void OnClickGoReadyFight(GameObject btn)
	{
		// Branch order matters: currentActivityType 6 and 5 are handled first, then the clicked
		// scene's own chapter type 1 or 4, and everything else, type 8 included, falls through to
		// the energy check.
		SoundManager.PlaySound (4132);
		SceneData data = (SceneData)GetUIData (btn).data;
		BattlesceneData battlescene = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.BATTLESCENE,data.easyID}) as BattlesceneData;
		// Defence fights are gated only by the meter flag set in OnClickDefScene.
		if (currentActivityType == 6) {
			if (isCanDef) {
				GoToReady (data.id, data.easyID);
			} else {
				Alert.Show (60010);
			}
			return;
		} else if (currentActivityType == 5) {
			ProtoUserScene scene = GetUserScene (data);
			if (scene.isDead == 1) {
				// A dead tower run asks for confirmation and then revives instead of starting a
				// fight.
				Alert.Show (60011, Alert.YES | Alert.CANCEL, null, delegate() {	
					ReviveRandomScene (data);
				}, null);
			} else {
				GoToReady (data.id, data.easyID);
			}
			return;
		} else {
			// Type 1 scenes need at least one training card and enough energy. When energy is
			// short, the energy module opens instead.
			if (data.chapterID / 1000 == 1) {			
				if (gameUserBusinessObject.gameUserProto.TrainCardNum > 0) {
					if (gameUserBusinessObject.gameUserProto.energy >= battlescene.costPower) {
						GoToReady (data.id, data.easyID);
					} else {
						channel.PostCommand("moduleAdd",new object[]{ModuleConst.MODULE_ENERGY});
					}

				} else {
					Alert.Show (60012);
				}
				return;
			} else if (data.chapterID / 1000 == 4) {
				if (isCanFight) {
					GoToReady (data.id, data.easyID);
				}else{
					Alert.Show(40003);
				}
				return;
			}
			// Default rule: enough energy starts the fight, otherwise the energy module opens.
			if (gameUserBusinessObject.gameUserProto.energy >= battlescene.costPower) {
				GoToReady (data.id, data.easyID);
			} else {
				channel.PostCommand("moduleAdd",new object[]{ModuleConst.MODULE_ENERGY});
			}
		}
	}
	//重置万古之塔
	private void ResetRandomScene(SceneData data)
	{

		// The listener is added before the request, so the scene update that follows rebuilds the
		// tower view. The second argument 0 requests a reset; ReviveRandomScene sends 1.
		channel.AddDataListener ("scenes_notify", SceneChangeBack);
		channel.Net.HTTP_RESET_RANDOM_SCENE (data.id,0);
	}

	private object SceneChangeBack(params object[] values)
	{
		// Removes itself, so each reset or revive request refreshes the view only once.
		channel.RemoveDataListener ("scenes_notify", SceneChangeBack);
		// Rebuilds the tower view from the currently opened chapter.
		ShowTowerActivity (currentChapterData);
		return null;
	}

	//复活
	private void ReviveRandomScene(SceneData data)
	{
		// A revive needs at least 60 crystals; with fewer, an alert shows and no request is sent.
		if (gameUserBusinessObject.gameUserProto.crystal < 60) {
			Alert.Show (30007);
			return;
		}
		channel.AddDataListener ("scenes_notify", SceneChangeBack);
		channel.Net.HTTP_RESET_RANDOM_SCENE (data.id,1);
	}

	//加载准备战斗界面
	private void LoadReadyFightModule()
	{
		//判断是否选择助战
		if (gameUserBusinessObject.gameUserProto.storyNode == 0) {
			// With storyNode 0 the support-friend request is skipped and the module switch happens
			// at once; otherwise EmployListBack waits for "employNotify".
			EmployListBack (null);
		} else {
			channel.Net.HTTP_GET_EMPLOYFRIENDLIST ();
		}
	}
	//获取助战信息后跳转
	private object EmployListBack(object[] valus)
	{
		
		// Adds the ready-fight module and removes both the activity and strike modules, which
		// tears this screen down.
		channel.PostCommand ("moduleAdd", new object[]{ ModuleConst.MODULE_READY_FIGHT});
		channel.PostCommand ("moduleRemove", new object[]{ModuleConst.MODULE_ACTIVITY});
		channel.PostCommand ("moduleRemove", new object[]{ModuleConst.MODULE_STRIKE});
		return null;
	}

	//准备进入战斗
	private void GoToReady(int senceID,int gateID)
	{
		// The chosen scene and gate are kept on the shared drop business object, where the
		// ready-fight module can find them.
		sceneDropBusinessObject.sceneID = senceID;
		sceneDropBusinessObject.currentLevelID = gateID;
		LoadReadyFightModule ();
	}
	//点击物品
	private void ShowTips(GameObject go)
	{
		SoundManager.PlaySound (4132);
		// The item id was stored on the image by ShowRewardItem.
		ItemViewer.Channel.PostCommand ("ShowItemTip", new object[]{(int)GetUIData (go).data, false});
	}
	//返回章节
	private void ReturnChapter()
	{
		// Unlocks the chapter list before the view is restored.
		isShowChapter = true;
		// Types above 4 only swap the panels back. Lower types undo what OnClickChapter and
		// ShowSceneList changed.
		if (currentActivityType > 4) {
			NGUITools.SetActive (MidActiveChapter, true);
			NGUITools.SetActive (TowerActivity, false);
			NGUITools.SetActive (Description, true);
		} else {
			NGUITools.SetActive (TopInfo, false);
			NGUITools.SetActive (btn_Buy, false);
			NGUITools.SetActive (btn_rank, false);
			NGUITools.SetActive (btn_score, false);
			NGUITools.SetActive (LimitInfo, false);
			ClearTable ();
			// Includes inactive children and the grid itself, so every hidden chapter item becomes
			// active again.
			Transform[]items = ChapterGrid.GetComponentsInChildren<Transform> (true);
			foreach (Transform item in items) {
				NGUITools.SetActive (item.gameObject, true);
				// Removes any leftover slide tween, so it cannot move an item after the layout is
				// restored.
				if(item.GetComponent<iTween>()!=null)
				{
					Destroy(item.GetComponent<iTween>());
				}
			}
			// Restores the scroll saved in OnClickChapter; the clip offset is the negated x so the
			// panel and clipping stay aligned.
			ChapterScroll.transform.localPosition = lastPos;
			ChapterScroll.GetComponent<UIPanel>().clipOffset = new Vector2(lastPos.x * -1,0);
			ChapterGrid.GetComponent<UIGrid>().Reposition();
		}
		// Drops the defence highlight references, so the next ShowDefActivity starts from an empty
		// list.
		allDefChoose.Clear ();
	}
	//初始化小表格
	private void ClearTable()
	{
		// Resets the sub-list scroll to its origin before the old items are removed.
		subChapterScroll.transform.localPosition = Vector3.zero;
		subChapterScroll.GetComponent<UIPanel> ().clipOffset = Vector3.zero;
		// Collects inactive children too; everything except the grid itself is destroyed.
		Transform[]items = subChapterGrid.GetComponentsInChildren<Transform> (true);
		foreach (Transform item in items) {
			if (item != subChapterGrid.transform) {
				NGUITools.Destroy (item.gameObject);
			}
		}
		//停止iTween 并复位位置
		iTween.Stop (subChapterGrid);
		// Puts the grid back at its home position after stopping the slide-in from ShowSceneList.
		subChapterGrid.transform.localPosition = new Vector3 (-65, -20, 0);
	}
	//显示获取积分奖励图片
	private object GetAwardBack(object[] values)
	{
		// Runs when "get_scoreaward" arrives, to update the claimable marker.
		ShowAwardGetIcon ();
		return null;
	}
	//显示奖励图片
	private void ShowAwardGetIcon()
	{
		// The marker is hidden first and turned on only when some reached tier is still unclaimed.
		Dictionary<int,IntegrationData> integrations = channel.PostCommand ("getSystemData", new object[]{ (int)EXCEL.INTEGRATION_AWARD,-1}) as Dictionary<int,IntegrationData>;
		NGUITools.SetActive (icon_canGet, false);
		foreach (IntegrationData mData in integrations.Values) {	
			// Tiers at or below the player's sceneScore count as reached. The first tier above it
			// ends the scan, so the table is read as if its values came in ascending threshold
			// order.
			if(mData.integration <= gameUserBusinessObject.gameUserProto.sceneScore)
			{
				if (gameUserBusinessObject.scoreawards.ContainsKey (mData.id)) {
					// A tier present in scoreawards with value false is reached but not yet
					// claimed.
					if (!gameUserBusinessObject.scoreawards [mData.id]) {
						NGUITools.SetActive (icon_canGet, true);
						break;
					}
				}
			}else{
				break;
			}
		}
	}
	//活御之塔
	public void ShowTowerActivity(ProtoServerActivity sa)
	{
		// The rule button carries the ActivityData for ShowActInfos.
		btn_rule.SetActive (true);
		GetUIData (btn_rule).data = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.ACTIVITY,sa.id}) as ActivityData;
		UIEventListener.Get (btn_rule).onClick = ShowActInfos;
		//显示隐藏界面
		NGUITools.SetActive (Description, false);
		// Shows only the tower widget inside the shared TowerActivity panel.
		NGUITools.SetActive (MidActiveChapter, false);
		NGUITools.SetActive (TowerActivity, true);
		NGUITools.SetActive (wig_tower, true);
		NGUITools.SetActive (wig_def, false);
		NGUITools.SetActive (wig_maze, false);
		NGUITools.SetActive (wig_credit,false);
		ShowAwardGetIcon ();
		//显示美女背景
		ChapterData cData= channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.CHAPTER,sa.ChapterID}) as ChapterData;
		SetUITexture (img_girlBg, cData.mapIconID);
		//初始化关卡
		int id = int.Parse (sa.ChapterID + "01");
		// The id is the ChapterID with "01" appended, which equals ChapterID × 100 + 1; 5001 gives
		// 500101. The player must already have that scene.
		SceneData data = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.SCENEDATA,id}) as SceneData;
		ProtoUserScene userscene = sceneBusinessObject.GetSceneById (id);
		lbl_tower_title.text = data.name;
		lbl_content.text = "[80ddcc]" + data.descript;
		lbl_nowDifficulty.text = "[93ffd8]" + userscene.stage.ToString ();
		// Gate number = (stage + 10) / 30 with integer division; stage 20 gives 1 and stage 50
		// gives 2.
		lbl_gate.text = GameTools.ToLanguage("第") + "[93ffd8]" + (userscene.stage + 10) / 30 + "[-]" 
			+ GameTools.ToLanguage("关");
		lbl_nowScore.text = "[f9f9b0]" + gameUserBusinessObject.gameUserProto.sceneScore.ToString ();
		// Count 915 at zero is shown as one reset left ("1/1"); any other value shows "0/1".
		lbl_reset.text = GameTools.ToLanguage("重置") + "([00ff00]" + (countListBusiness.GetCountByID (915).num == 0 ? 1 : 0) + "[-]/1)";
		// isDead 1 switches the start button to the respawn look. OnClickGoReadyFight then asks to
		// revive.
		if (userscene.isDead == 1) {
			//战斗失败等待重生
			btn_start.GetComponent<UISprite>().spriteName = "activity_btn_respawn";
			lbl_startlabel.text = "复活";
		} else {
			//进入战斗
			btn_start.GetComponent<UISprite>().spriteName = "activity_btn_redhl";
			lbl_startlabel.text = "开始";
		}
		//奖励物品
		int awardCount = string.IsNullOrEmpty (data.awardIcon) ? 0 : data.awardIcon.Split (',').Length;
		// Surplus slots are removed from the front; for example, three old slots and two awards
		// leave the last two to be reused.
		while (goodsGrid.transform.childCount > awardCount) {
			NGUITools.Destroy (goodsGrid.transform.GetChild (0));
		}
		if (!string.IsNullOrEmpty (data.awardIcon)) {
			string[] awards = data.awardIcon.Split (',');
			for (int i = 0; i < awards.Length; i++) {
				GameObject item;
				// Existing slots are reused by index before new ones are added.
				if (goodsGrid.transform.childCount > i) {
					item = goodsGrid.transform.GetChild (i).gameObject;
				} else {
					item = AddChild (goodsGrid, "goodsItem");
				}
				ShowRewardItem (item, int.Parse (awards [i]));
			}
		}
		goodsGrid.GetComponent<UIGrid> ().Reposition ();
		// Reset asks for confirmation in OnClickReset before anything is sent.
		UIEventListener.Get (btn_reset).onClick = OnClickReset;
		//开始战斗
		GetUIData(btn_start).data = data;
		// btn_start now carries this scene, which OnClickGoReadyFight reads.
		UIEventListener.Get(btn_start).onClick = OnClickGoReadyFight;
	}
	//神社防卫战
	private void ShowDefActivity(ProtoServerActivity sa)
	{
		// Same rule-button setup as the tower view.
		btn_rule.SetActive (true);
		GetUIData (btn_rule).data = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.ACTIVITY,sa.id}) as ActivityData;
		UIEventListener.Get (btn_rule).onClick = ShowActInfos;
		//显示隐藏界面
		NGUITools.SetActive (Description, false);
		NGUITools.SetActive (MidActiveChapter, false);
		NGUITools.SetActive (TowerActivity, true);
		NGUITools.SetActive (wig_tower, false);
		NGUITools.SetActive (wig_def, true);
		NGUITools.SetActive (wig_maze, false);
		NGUITools.SetActive (wig_credit,false);
		// Scrolls the defence list back to the start before it is refilled.
		defchapgird.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		//重置开始按钮状态
		btn_start.GetComponent<UISprite> ().spriteName = "activity_btn_redhl";
		//显示美女背景
		ChapterData cData= channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.CHAPTER,sa.ChapterID}) as ChapterData;
		// The chapter's map icon fills the girl background.
		SetUITexture (img_girlBg, cData.mapIconID);
		//初始化关卡列表
		Dictionary <int,SceneData> datas = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.SCENEDATA, -1}) as Dictionary <int,SceneData>;
		// Lists the same consecutive run of unlocked scenes as ShowSceneList, reusing existing
		// entries by index.
		int currentLevelID = sa.ChapterID * 100 + 1;
		GameObject openOut = null;
		int index=0;
		while (datas.ContainsKey (currentLevelID)) {
			if (sceneBusinessObject.GetSceneById (currentLevelID) != null) {
				GameObject item;
				if(defchapgird.transform.childCount>index)
				{
					item=defchapgird.transform.GetChild(index).gameObject;
				}else{
					item = AddChild (defchapgird, "DefChapterItem");
				}

				GetUIData (item).data = datas [currentLevelID];
				UITexture texTurn = GetChildComponent<UITexture>(item,"tex_deficon");
				SetUITexture(texTurn,datas[currentLevelID].icon);
				GetChildComponent<UILabel>(item,"lbl_hardlab").text = GameTools.ToLanguage ("难度") + ":" + (channel.PostCommand("getSystemData",new object[]{(int)EXCEL.BATTLESCENE,datas[currentLevelID].easyID}) as BattlesceneData).sceneLevel.ToString ();
				GetChildComponent<UILabel>(item,"lbl_defname").text= datas[currentLevelID].name;
				// Adds this entry's highlight, so OnClickDefScene can light one entry and darken
				// the rest.
				allDefChoose.Add(GetChild(item,"spr_outlight"));
				ProtoUserScene userscene = sceneBusinessObject.GetSceneById (currentLevelID);
				int stageMark = 0;
				// Ids of 100000 and above use starMark directly; shorter ids keep only its last
				// digit (213 → 3).
				if(currentLevelID>=100000)
				{
					stageMark=userscene.starMark;
				}else{
					stageMark=userscene.starMark % 100 % 10;
				}
				switch (stageMark) {
				case 1:
					GetChildComponent<UISprite>(item,"spr_star").spriteName = "checkpoint_star1";
					break;
				case 2:
					GetChildComponent<UISprite>(item,"spr_star").spriteName = "checkpoint_sta2";
					break;
				default:
					GetChildComponent<UISprite>(item,"spr_star").spriteName = "checkpoint_star3";
					break;
				}
				//完成箭头逻辑
				UISprite defmark = GetChildComponent<UISprite>(item,"spr_defmark");
				// The first entry gets the end marker; every later entry gets an arrow.
				if(index==0)
				{
					defmark.spriteName="activity_end";
				}else{
					defmark.spriteName="activity_yellow_arrow";
				}
				defmark.MakePixelPerfect();
				UIEventListener.Get (item).onClick = OnClickDefScene;
				// Ends up holding the last listed scene, which is selected automatically below.
				openOut=item;
				currentLevelID++;
				index++;
			}else{
				break;
			}
		}
		//删多余
		while(defchapgird.transform.childCount>index)
		{
			// Removes leftover entries from the end of the grid until only this run remains.
			NGUITools.Destroy(defchapgird.transform.GetChild(defchapgird.transform.childCount-1));
		}
		defchapgird.GetComponent<UITable>().Reposition();
		// With more than three entries the list shifts left by 125 + 150 × (count − 4); five
		// entries give −275.
		if(index>3)
		{
			defchapgird.transform.parent.GetComponent<UIScrollView>().MoveRelative(new Vector3(((-125-(150*(index-4)))),0,0));
		}
		if(openOut!=null)
		{
			// Auto-selects the last listed scene, which fills the details and binds btn_start.
			OnClickDefScene(openOut);
		}
	}
	//点击居合场景
	private void OnClickDefScene(GameObject item)
	{
		// Fills the shared detail labels, counters and reward grid from the clicked scene.
		SceneData data = (SceneData)GetUIData(item).data;
		GameObject sel = GetChild(item,"spr_outlight");
		// Only the clicked entry's highlight stays active.
		foreach(GameObject obj in allDefChoose)
		{
			if(obj == sel)
			{
				NGUITools.SetActive(obj,true);
			}else{
				NGUITools.SetActive(obj,false);
			}
		}
		lbl_tower_title.text = data.name;
		lbl_content.text = "[80ddcc]" + data.descript;
		
		// Shows the player's shancoin balance.
		lbl_featcount.text = gameUserBusinessObject.gameUserProto.shancoin.ToString();;

		ActivityData mActivityData = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.ACTIVITY,data.activeID}) as ActivityData;
		int max = (mActivityData.meter);				
		// Remaining = meter − used count; meter 3 with 1 used gives "2/3" and allows the fight.
		lbl_defcount.text = (max - countListBusiness.GetCountByID (mActivityData.meterdataID).num) + "/" + max;
		if (max - countListBusiness.GetCountByID (mActivityData.meterdataID).num > 0) {
			isCanDef = true;
		} else {
			isCanDef= false;
		}

		//奖励物品
		// Items are trimmed from the front until no more are left than awards, and the rest
		// are reused by index. ShowRewardItem destroys any slot whose ID has no icon.
		int awardCount = string.IsNullOrEmpty (data.awardIcon) ? 0 : data.awardIcon.Split (',').Length;
		while(goodsGrid.transform.childCount>awardCount)
		{
			NGUITools.Destroy(goodsGrid.transform.GetChild(0));
		}
		if (!string.IsNullOrEmpty (data.awardIcon)) {
			string[] awards = data.awardIcon.Split (',');
			for (int i = 0; i < awards.Length; i++) {
				GameObject goodItem;
				if (goodsGrid.transform.childCount > i) {
					goodItem = goodsGrid.transform.GetChild (i).gameObject;
				} else {
					goodItem = AddChild (goodsGrid, "goodsItem");
				}
				ShowRewardItem (goodItem, int.Parse (awards [i]));
			}
		}
		goodsGrid.GetComponent<UIGrid> ().Reposition ();
		//开始战斗
		GetUIData(btn_start).data = data;
		// The start button carries the selected scene for OnClickGoReadyFight.
		UIEventListener.Get(btn_start).onClick = OnClickGoReadyFight;

	}

	//点击重置
	private void OnClickReset(GameObject btn)
	{
		// Count 915 at zero shows prompt 60013, otherwise 60014; both confirm into BuyReset.
		if(countListBusiness.GetCountByID (915).num==0)
		{
			Alert.Show (60013, Alert.YES | Alert.CANCEL, null, BuyReset, null);
		}else{
			Alert.Show (60014, Alert.YES | Alert.CANCEL, null, BuyReset, null);
		}
	}
	//购买重置
	private void BuyReset()
	{
		// The first reset costs nothing, so no balance check is made.
		if(countListBusiness.GetCountByID (915).num==0)
		{
			ResetRandomScene(channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.SCENEDATA, int.Parse (currentChapterData.ChapterID + "01")}) as SceneData);
			return;
		}
		// A paid reset needs at least 100 crystals; with fewer, an alert shows and no request is
		// sent.
		if (gameUserBusinessObject.gameUserProto.crystal < 100) {
			Alert.Show (30007);
			return;
		}else {
			ResetRandomScene(channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.SCENEDATA, int.Parse (currentChapterData.ChapterID + "01")}) as SceneData);
		}
	}
	//猫耳迷宫
	public void ShowMazeActivity(ProtoServerActivity sa)
	{
		// Loading overlay shown while the maze view is rebuilt, and hidden at the end.
		channel.Notify ("showResLoading");
		//收集活动信息
		btn_rule.SetActive (true);
		GetUIData (btn_rule).data = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.ACTIVITY,sa.id}) as ActivityData;
		UIEventListener.Get (btn_rule).onClick = ShowActInfos;
		//显示隐藏界面
		NGUITools.SetActive (Description, false);
		NGUITools.SetActive (MidActiveChapter, false);
		NGUITools.SetActive (TowerActivity, true);
		NGUITools.SetActive (wig_tower, false);
		NGUITools.SetActive (wig_def, false);
		NGUITools.SetActive (wig_maze, true);
		NGUITools.SetActive (wig_credit,false);
		// Maze actions rebind the shared start button to GoMazeEvent.
		UIEventListener.Get (btn_start).onClick = GoMazeEvent;
		UIEventListener.Get (btn_buystep).onClick = BuyMazeStep;
		UIEventListener.Get (btn_paymazescore).onClick = PayScoreShop;
		
		//显示美女背景
		ChapterData cData= channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.CHAPTER,sa.ChapterID}) as ChapterData;
		SetUITexture (img_girlBg, cData.mapIconID);
		//初始化
		MazeData data = mazefloordic [sceneBusinessObject.UserMazeProto.CurrentFloorId];
		//刷新奖励选项
		if (needrefaward) {
			// Rebuilds the reward grid only when needrefaward is set, so staying on the same floor
			// keeps it.
			FreshMazeAwardGrid();
		}



		// Point and step counts come from the player's maze record.
		lbl_mazescorenum.text=sceneBusinessObject.UserMazeProto.Point.ToString();
		lbl_mazestepnum.text=sceneBusinessObject.UserMazeProto.StepNumber.ToString();
		lbl_tower_title.text = data.name;
		lbl_content.text = data.descript;

		// Cells are rebuilt before reselection, so the toggle set below is not cleared by this
		// rebuild.
		GenerateMazeCells ();
		//判断一下当前的关卡是直接切场还是请求
		if(sceneBusinessObject.UserMazeMap.LastPosition!=-1)
		{
			// LastPosition is a child index in mazegrid; −1 means no cell to reselect.
			GameObject item=mazegrid.transform.GetChild(sceneBusinessObject.UserMazeMap.LastPosition).gameObject;
			OnClickMazeCell(item);
		}else{
			// Nothing is selected, so GoMazeEvent shows an alert until a cell is picked.
			selectedcell=null;
		}

		// Hides the loading overlay shown at the start.
		channel.Notify ("hideResLoading");
	}


	//生成格子状态
	private void GenerateMazeCells()
	{

		//初始化
		for (int i=0; i<mazegrid.transform.childCount; i++) {
			// First every cell is made dark, data-less, unclickable and unselected.
			GameObject tempcell=mazegrid.transform.GetChild(i).gameObject;
			GetUIData(tempcell).data=null;
			GetChild(tempcell,"spr_maze").GetComponent<UISprite>().spriteName="maze_img_black_80";
			UIEventListener.Get(tempcell).onClick=null;
			tempcell.GetComponent<UIToggle>().value=false;
			tempcell.GetComponent<BoxCollider>().enabled=false;
		}
		//开始放置
		for (int i=0; i<sceneBusinessObject.ProtoMazeCellList.Count; i++) {
			// Each server cell's Position is a child index in mazegrid; only those cells become
			// clickable.
			RalriBex.ArmorGirl.Protocol.ProtoMazeMapCell cell=sceneBusinessObject.ProtoMazeCellList[i];
			GameObject tempcell=mazegrid.transform.GetChild(cell.Position).gameObject;
			UIEventListener.Get(tempcell).onClick=OnClickMazeCell;
			tempcell.GetComponent<BoxCollider>().enabled=true;
			// EventId 0 marks an explored empty cell with the lighter dark sprite.
			if(cell.EventId!=0)
			{
				// Event data is attached even for random cells, so GoMazeEvent acts on the real
				// event while the player sees only the random sprite.
				GetUIData(tempcell).data=mazecelldic[cell.EventId];

				if(cell.IsRandom)
				{
					GetChild(tempcell,"spr_maze").GetComponent<UISprite>().spriteName="maze_img_random";
				}else{
					GetChild(tempcell,"spr_maze").GetComponent<UISprite>().spriteName=mazecelldic[cell.EventId].icon;
				}
			}else{
				GetChild(tempcell,"spr_maze").GetComponent<UISprite>().spriteName="maze_img_black_60";
			}
		}

	}
	//生成奖励列表
	private void FreshMazeAwardGrid()
	{
		// Rewards come from the current floor's row.
		MazeData data = mazefloordic [sceneBusinessObject.UserMazeProto.CurrentFloorId];
		
		// Empties the grid completely, unlike the tower and defence views, which reuse slots.
		while (goodsGrid.transform.childCount>0) {
			NGUITools.Destroy(goodsGrid.transform.GetChild(0));
		}
		//奖励物品
		if (!string.IsNullOrEmpty (data.awardIcon)) {
			// Since the grid was just emptied, every award gets a newly added slot.
			string[] awards = data.awardIcon.Split (',');
			for (int i = 0; i < awards.Length; i++) {
				GameObject item;
				if (goodsGrid.transform.childCount > i) {
					item = goodsGrid.transform.GetChild (i).gameObject;
				} else {
					item = AddChild (goodsGrid, "goodsItem");
				}
				ShowRewardItem (item, int.Parse (awards [i]));
			}
		}
		goodsGrid.GetComponent<UIGrid> ().Reposition ();
	}
	//点击迷宫格子
	private void OnClickMazeCell(GameObject cellobj)
	{
		//让迷宫图上的选项进入选中状态
		cellobj.GetComponent<UIToggle> ().value = true;
		//把选中的选项赋值
		selectedcell = cellobj;
	}
	//触发事件
	private void GoMazeEvent(GameObject go)
	{

		// Turns award floats back on for box events caused by this action.
		isshowaward = true;
		//判断是否选中了格子
		if (selectedcell == null) {
			// No cell selected.
			Alert.Show (40032);
		} else {
			//判断步数是否大于0
			if (sceneBusinessObject.UserMazeProto.StepNumber > 0) {
				//获取Index
				int index=-1;
				// Converts the selected cell to its child index by matching instance ids; the
				// index stays −1 if none matches.
				for(int i=0; i<mazegrid.transform.childCount; i++)
				{
					GameObject tempcell=mazegrid.transform.GetChild(i).gameObject;
					if(tempcell.transform.GetInstanceID()==selectedcell.transform.GetInstanceID())
					{
						index=i;
						break;
					}
				}
				//触发事件
				channel.Net.HTTP_INVOKE_EVENT (index);
				//解析事件
				if (GetUIData (selectedcell).data != null) {
					// The event request is already sent; the local reaction below runs without
					// waiting for the reply.
					MazeeventData data=(MazeeventData)GetUIData(selectedcell).data;
					// Type 2 starts a fight whose scene id is the event's property; type 6 floats
					// a step message; any other type does nothing here.
					switch (data.Type) {
						//2类型是战斗
					case 2:
						MazeFightEvent (int.Parse (data.property));
							break;
						//6类型显示文本,移动战斗或者宝箱不需要考虑,本地视角制作动画
					case 6:
						FloatPanelManager.Instance.Show(GameTools.ToLanguage("触发事件，步数")+" "+data.property);
						break;
					
					}
				}
			} else {
				// No steps left.
				Alert.Show (40030);
			}
		}
	}

	//购买步数
	private void BuyMazeStep(GameObject go)
	{

		// Logs the purchase count before the price is shown.
		Debug.LogError (countListBusiness.GetCountByID (980).num);
		// Price doubles with each purchase: 20 × 2^n, so 3 earlier purchases give 160.
		float price = 20 * Mathf.Pow (2, countListBusiness.GetCountByID (980).num * 1F);
		// The price fills the alert text; confirming calls DoBuyStep.
		Alert.Show (40031, 3, new string[]{price.ToString()}, DoBuyStep);

	}

	//确认购买步数
	private void DoBuyStep()
	{
		// The new step count arrives later through the server's refresh.
		channel.Net.HTTP_BUY_STEP ();
	}
	//增益积分商店
	private void PayScoreShop(GameObject go)
	{
		// Entering the shop this way suppresses award floats until the next GoMazeEvent.
		gameUserBusinessObject.TimeShopEnter = 2;
		isshowaward=false;
		channel.Net.HTTP_GET_INTEGRALSTORES ();
	}
	//刷新活动界面
	private object RefreshMazeActivity(object[] value)
	{

		// Keeps the reward grid when the floor is unchanged and rebuilds it when the floor moved.
		if (floorstay == sceneBusinessObject.UserMazeProto.CurrentFloorId) {
			needrefaward=false;
		} else {
			needrefaward=true;
		}
		// Rebuilds the whole maze view for the opened chapter.
		ShowMazeActivity (currentChapterData);
		return null;
	}


	//跳转格子
	private object ArriveBoxEvent(object[] value)
	{
		// Floats one message per item in the shared view-item list, unless the shop path turned
		// floats off.
		if (isshowaward) {
			ViewItemBusinessObject viewBusiness = channel.PostCommand ("getBusiness", new object[]{"viewItem"}) as ViewItemBusinessObject;
			List<ProtoViewItem> viewItems = viewBusiness.viewItemsList;
			for(int i=0;i<viewItems.Count;i++)
			{
				FloatPanelManager.Instance.Show(GameTools.ToLanguage("获得")+" "+GetName(viewItems[i].id)+" X "+viewItems[i].num);
			}
		}
		return null;
	}

	/// <summary>
	/// Looks up an item's name with the same table dispatch as ShowRewardItem, returning null for
	/// an unknown type.
	/// </summary>
	private string GetName(int id)
	{
		int type = Util.GetExcelType (id);
		switch (type) {
		case (int)EXCEL.WEAPON:
			WeaponData weapon = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.WEAPON,id}) as WeaponData;
			return weapon.name;
		case (int)EXCEL.OUTFIT:
			OutfitData outfit = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.OUTFIT,id}) as OutfitData;
			return outfit.name;
		case (int)EXCEL.ADDONS:
			AddonsData addons = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.ADDONS,id}) as AddonsData;
			return addons.name;
		case (int)EXCEL.ITEM:
			ItemData item = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.ITEM,id}) as ItemData;
			return item.name;
		case (int)EXCEL.NEWSLOT:
			NewslotData newSlot = channel.PostCommand("getSystemData", new object[]{(int)EXCEL.NEWSLOT,id}) as NewslotData;
			return newSlot.name;
		default:
			break;
		}
		return null;
	}

	//积分冲刺
	private void ShowCreditActivity(ProtoServerActivity sa)
	{
		// Here btn_rule carries the activity id, not an ActivityData, and opens ShowCreditInfo
		// instead.
		btn_rule.SetActive (true);
		GetUIData (btn_rule).data = sa.id;
		UIEventListener.Get (btn_rule).onClick = ShowCreditInfo;
		//显示隐藏界面
		NGUITools.SetActive (Description, false);
		NGUITools.SetActive (MidActiveChapter, false);
		// Shows only the credit widget; the background texture is cleared because this view has
		// none.
		NGUITools.SetActive (TowerActivity, true);
		NGUITools.SetActive (wig_tower, false);
		NGUITools.SetActive (wig_def, false);
		NGUITools.SetActive (wig_maze, false);
		NGUITools.SetActive (wig_credit,true);
		//重置开始按钮状态
		btn_start.GetComponent<UISprite> ().spriteName = "activity_btn_redhl";
		//重置背景
		img_girlBg.mainTexture = null;
		//添加排行榜功能
		GameObject rankbtn=GetChild (wig_credit, "btn_creditrank");
		// The rank button carries the activity id used by GoToCreditRanking.
		GetUIData (rankbtn).data = sa.id;
		UIEventListener.Get (rankbtn).onClick = GoToCreditRanking;
		//集并计算
		Dictionary <int,SceneData> scenedatas = channel.PostCommand ("getSystemData", new object[]{(int)EXCEL.SCENEDATA, -1}) as Dictionary <int,SceneData>;
		// Collects the tower rows of this activity that fall inside the visible floor window.
		List<TowerData> currentchapter = new List<TowerData> ();
		Dictionary<int,TowerData> towerdatas=channel.PostCommand("getSystemData",new object[]{(int)EXCEL.TOWER,-1}) as Dictionary<int,TowerData>;
		// Two chances per period minus the used count; with 1 used, the first marker is full and
		// the second empty.
		int chancenum = 2 - countListBusiness.GetCountByID (982).num;
		//设置标记
		GameObject wigchances = GetChild (wig_credit, "chancewig");
		// Two markers; the first chancenum are full and the rest empty, so a negative count shows
		// both empty.
		for (int i=0; i<2; i++) {
			if (i < chancenum) {
				wigchances.transform.GetChild (i).GetComponent<UISprite> ().spriteName = "credit_img_full";
			} else {
				wigchances.transform.GetChild (i).GetComponent<UISprite> ().spriteName = "credit_img_empty";
			}
		}
		// The floor list is rebuilt from scratch on each call.
		while (creditgrid.transform.childCount>0) {
			NGUITools.Destroy (creditgrid.transform.GetChild (0));
		}
		// The floor being faced is one above the current floor.
		int currentlvl = gameUserBusinessObject.gameUserProto.ClimbTowerCurrentFloor + 1;
		foreach(TowerData arg in towerdatas.Values)
		{
			// Only tower rows belonging to this activity are considered.
			if (arg.activeID == sa.id)
			{
				//过滤当前关卡
				int lvlmin=0;
				int lvlmax=0;
				// Past floor 10 the window is [current − 10, min(current + 5, 999)]; otherwise [0,
				// current + 5]. Current 20 gives 10..25; current 4 gives 0..9.
				if(currentlvl>10)
				{
					lvlmin=currentlvl-10;
					lvlmax=(currentlvl+5)>999?999:(currentlvl+5);
				}else{
					lvlmin=0;
					lvlmax=currentlvl+5;
				}
				if(arg.floorID>=lvlmin&&arg.floorID<=lvlmax)
				{
					currentchapter.Add(arg);
				}
				

			}
		}
		// Rows appear in the order the tower table enumerates them.
		foreach (TowerData tdata in currentchapter) {
			GameObject scenetrans=AddChild(creditgrid,"CreditSceneItem");
			SceneData sdata=scenedatas[tdata.SceneID];
			UITexture scenetex=GetChildComponent<UITexture>(scenetrans,"tex_creicon");
			SetUITexture(scenetex,sdata.icon);
			GetChildComponent<UILabel>(scenetrans,"lbl_crename").text=sdata.name;
			// Error-code text 60205 is a template; "#" is replaced by the floor number.
			ErrorcodeData descript=ioo.fileDataManager.GetSystemData((int)EXCEL.ERRORCODE, 60205) as ErrorcodeData;
			GetChildComponent<UILabel>(scenetrans,"lbl_crefloor").text=descript.content.Replace("#",tdata.floorID.ToString());
			// Floors without a first-clear award hide the box and unbind its click.
			if(string.IsNullOrEmpty(tdata.firstAward))
			{
				GetChild(scenetrans,"wig_speaward").SetActive(false);
				UIEventListener.Get(GetChild(scenetrans,"btn_awardbox")).onClick=null;
			}else{
				GetChild(scenetrans,"wig_speaward").SetActive(true);
				// The box shows open once the best floor reached is at or above this floor.
				if(gameUserBusinessObject.gameUserProto.ClimbTowerMaxFloor>=tdata.floorID)
				{
					GetChildComponent<UISprite>(scenetrans,"btn_awardbox").spriteName="btn_box_is_open";
				}else{
					GetChildComponent<UISprite>(scenetrans,"btn_awardbox").spriteName="btn_box_is_close";
				}
				// The raw award string is stored on the box for PreviewCreditAward to parse.
				GetUIData(GetChild(scenetrans,"btn_awardbox")).data=tdata.firstAward;
				UIEventListener.Get(GetChild(scenetrans,"btn_awardbox")).onClick=PreviewCreditAward;
			}
			//am I standing here
			if(currentlvl == tdata.floorID)
			{
				// The row for the faced floor fills the detail labels, the start button and the
				// reward grid.
				lbl_tower_title.text = sdata.name;
				lbl_content.text = sdata.descript;
				BattlesceneData bSdata=channel.PostCommand("getSystemData",new object[]{(int)EXCEL.BATTLESCENE,sdata.easyID}) as BattlesceneData;
				GetChildComponent<UILabel>(wig_credit,"lbl_credithard").text=bSdata.sceneLevel.ToString();
				GetChildComponent<UILabel>(wig_credit,"lbl_creditfloor").text=descript.content.Replace("#",tdata.floorID.ToString());
				GetChildComponent<UILabel>(wig_credit,"lbl_topfloor").text=descript.content.Replace("#",gameUserBusinessObject.gameUserProto.ClimbTowerMaxFloor.ToString());
				//如果是掩护就扫荡
				if(gameUserBusinessObject.gameUserProto.ClimbTowerMaxFloor-currentlvl>10&&currentlvl==1)
				{
					// Mop-up is offered only on floor 1 when the best floor is more than 10
					// higher; best 15 gives 14, so the mop-up button appears.
					lbl_startlabel.text = GameTools.ToLanguage("扫荡");
					UIEventListener.Get (btn_start).onClick = MopupCredit;
				}else{
					lbl_startlabel.text = GameTools.ToLanguage("开始");
					//开始战斗
					GetUIData(btn_start).data = sdata;
					if(countListBusiness.GetCountByID (982).num==2)
					{
						// With both chances used, start opens the challenge purchase panel instead
						// of a fight.
						UIEventListener.Get(btn_start).onClick = OnClickOpenBuyTrain;
					}else{
						UIEventListener.Get(btn_start).onClick = OnClickGoReadyFight;
					}

				}

				//奖励物品
				int awardCount = string.IsNullOrEmpty (sdata.awardIcon) ? 0 : sdata.awardIcon.Split (',').Length;
				// Reward slots are trimmed from the front and reused, as in the defence view.
				while (goodsGrid.transform.childCount>awardCount) {
					NGUITools.Destroy(goodsGrid.transform.GetChild (0));
				}
				if (!string.IsNullOrEmpty (sdata.awardIcon)) {
					string[] awards = sdata.awardIcon.Split (',');
					for (int i = 0; i < awards.Length; i++) {
						GameObject item;
						if (goodsGrid.transform.childCount > i) {
							item = goodsGrid.transform.GetChild (i).gameObject;
						} else {
							item = AddChild (goodsGrid, "goodsItem");
						}
						ShowRewardItem (item, int.Parse (awards [i]));
					}
				}
				goodsGrid.GetComponent<UIGrid> ().Reposition ();
				// The faced floor hides both state sprites; floors above show state 1 and floors
				// below show state 2.
				GetChild(scenetrans,"spr_creditstate1").SetActive(false);
				GetChild(scenetrans,"spr_creditstate2").SetActive(false);
			}else if(currentlvl<tdata.floorID)
			{
				GetChild(scenetrans,"spr_creditstate1").SetActive(true);
				GetChild(scenetrans,"spr_creditstate2").SetActive(false);
			}else if(currentlvl>tdata.floorID)
			{
				GetChild(scenetrans,"spr_creditstate1").SetActive(false);
				GetChild(scenetrans,"spr_creditstate2").SetActive(true);
			}
		}
		creditgrid.GetComponent<UIGrid> ().Reposition ();
		// Past floor 10 the list scrolls to a fixed 1050; otherwise to 105 per current floor, so
		// floor 3 gives 315.
		if(currentlvl>10)
		{
			GetChildComponent<UIPanel>(wig_credit,"Scroll View").clipOffset=new Vector2(0,-1050);
			GetChild(wig_credit,"Scroll View").transform.localPosition=new Vector3(0,1050,0);
		}else{
			GetChildComponent<UIPanel>(wig_credit,"Scroll View").clipOffset=new Vector2(0,(gameUserBusinessObject.gameUserProto.ClimbTowerCurrentFloor*-105));
			GetChild(wig_credit,"Scroll View").transform.localPosition=new Vector3(0,(gameUserBusinessObject.gameUserProto.ClimbTowerCurrentFloor*105),0);
		}

	}

	//战斗信息返回
	private object CreditBack(object[] value)
	{
		//根据返回的reward提示
		ViewItemBusinessObject viewBusiness = channel.PostCommand ("getBusiness", new object[]{"viewItem"}) as ViewItemBusinessObject;
		// Floats each rewarded item, then rebuilds the credit view with the new floor.
		List<ProtoViewItem> viewItems = viewBusiness.viewItemsList;
		for(int i=0;i<viewItems.Count;i++)
		{
			FloatPanelManager.Instance.Show(GameTools.ToLanguage("获得")+" "+GetName(viewItems[i].id)+" X "+viewItems[i].num);
		}
		ShowCreditActivity (currentChapterData);
		return null;
	}

	//登塔购买次数
	private void BuyChallengeTime(GameObject btn)
	{
		// Sends the purchase without a local balance check and closes the panel at once.
		channel.Net.HTTP_BUY_CLIMBTOWERCOUNT ();
		NGUITools.SetActive (BuyTrain, false);
	}

	//扫荡
	private void MopupCredit(GameObject btn)
	{
		// Mop-up request; the result presumably returns through "credit_back".
		channel.Net.HTTP_MOPUP_CLIMBTOWER ();
	}
	//预览奖励
	private void PreviewCreditAward (GameObject btn)
	{
		// Opens the preview panel and binds its close button.
		GetChild (wig_credit, "awardpan").SetActive (true);
		GameObject itemgrid = GetChild (wig_credit, "creditawardgrid");
		GameObject btn_closepre = GetChild (wig_credit, "btn_hidecreditaward");
		UIEventListener.Get (btn_closepre).onClick=HideCreditRewardPanel;
		string temp = (string)GetUIData (btn).data;
		// The award string is "id,num" pairs separated by ";".
		string[] awarditems = temp.Split (';');
		// The preview grid has five slots; pairs beyond the fifth are ignored and unused slots are
		// hidden.
		for (int i=0; i<5; i++) {
			if (i < awarditems.Length) {
				itemgrid.transform.GetChild (i).gameObject.SetActive (true);
				string itemid=awarditems[i].Split(',')[0];
				string num = awarditems[i].Split(',')[1];
				// The count from each pair is passed on to the slot.
				ShowRewardItem(itemgrid.transform.GetChild (i).gameObject,int.Parse(itemid),int.Parse(num));
			} else {
				itemgrid.transform.GetChild (i).gameObject.SetActive (false);
			}
		}
		itemgrid.GetComponent<UIGrid> ().Reposition ();
	}
	//隐藏预览面板
	private void HideCreditRewardPanel (GameObject btn)
	{
		// Only hides the preview; its slots stay filled until the next preview.
		GetChild (wig_credit, "awardpan").SetActive (false);
	}

	//排行榜
	private void GoToCreditRanking(GameObject btn)
	{
		// The activity id is handed to the rank module through RankingIndex before that module is
		// added.
		int activeid = (int)GetUIData (btn).data;
		activityBusinessObject.RankingIndex = activeid;
		channel.PostCommand("moduleAdd",new object[]{ModuleConst.MODULE_RANK});
	}
	//显示排行榜详情
	private void ShowCreditInfo(GameObject btn)
	{
		// The value read is the activity id stored by ShowCreditActivity.
		int chapterID = (int)GetUIData (btn).data;
		//先请求数据
		GameObject rankPanel = AddChild(this.gameObject, "RankDetailPanel");
		// A new detail panel is added on each click; currentrank is set before SetChannel.
		RankDetailMono rankMono = rankPanel.AddComponent<RankDetailMono> ();
		rankMono.currentrank = chapterID;
		rankMono.SetChannel (channel);
	}

	/// <summary>
	/// Must be called before Start, since Start and the listeners depend on this channel.
	/// </summary>
	public void SetChannel(CommandChannel _channel)
	{
		channel = _channel;
	}

	//销毁
	void OnDestroy()
	{
		//离开模块,让其他模块生效
		UIBriefReport.isBRFlag = false;
		// Removes every listener Start added, plus "scenes_notify" in case a reset or revive reply
		// never arrived.
		channel.RemoveDataListener ("user_notify", UpdateUserInfo);
		channel.RemoveDataListener ("employNotify", EmployListBack);
		channel.RemoveDataListener ("scenes_notify", SceneChangeBack);
		channel.RemoveDataListener("get_scoreawardlist", OpenScoreAward);
		channel.RemoveDataListener("get_scoreaward", GetAwardBack);
		channel.RemoveDataListener("refresh_maze_activity", RefreshMazeActivity);
		channel.RemoveDataListener ("arrive_box_event", ArriveBoxEvent);
		channel.RemoveDataListener("credit_back", CreditBack);

	}
}
