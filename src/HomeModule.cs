/*
 * Drives the home screen's left menu. The constructor caches the user business object, computes
 * the new-award flag and preloads the prefabs the screen opens. Init then builds MainMenuLeft,
 * binds each button and registers the channel listeners. Most handlers post moduleAdd, build a
 * panel with AddChild, or send an HTTP request; achievements take two steps, with OnGetAchieveBack
 * opening the module once get_user_achievements arrives. Notifications such as mail_notify and
 * achievement_notity rerun the badge and visibility logic on the same _uiHome, and Destroy removes
 * every listener Init added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;
public class HomeModule : BaseModule
{
	
	private GameUserBusinessObject _gameUserBusinessObject;
	/// <summary>
	/// Quest reward rows keyed by id; RefreshNewAward also uses each row's id as the score that
	/// unlocks it, comparing it with qScore.
	/// </summary>
	private Dictionary<int,QuestrewardData> _qrDatas = new Dictionary<int, QuestrewardData>();
	private UIHome _uiHome;
	private MailBusinessObject countObj;
	private HomeVO _homeVO;
	private AchievementBusinessObject _achievementObj;
	/// <summary>
	/// Badge state computed by RefreshNewAward and pushed into _uiHome.ShowNewAwardIcon by Init and
	/// OnAwardChange.
	/// </summary>
	private bool isNewAward;
	private bool _isGrayAwardBtn;
	public HomeModule(CommandChannel c):base(c)
	{
		_gameUserBusinessObject = c.PostCommand("getBusiness", "user") as GameUserBusinessObject;
		// Computed here, before Init, so the badge flag is ready when the menu is built.
		RefreshNewAward();
		StartPreLoad(new string[]{"MainMenuLeft","FirstChargeReward","goodsItem","HolidayItem","HolidayRewards","PeopleChatPanel"});


	}
	/// <summary>
	/// Sets isNewAward when any achievement is Completed, or when a quest reward is reachable and
	/// unclaimed: qScore is at least the reward's id and the id is not in rrList. For example,
	/// qScore 120 with reward ids 50, 100 and 150 and rrList {50} sets the flag through id 100. The
	/// reward table is reloaded on every call.
	/// </summary>
	public void  RefreshNewAward ()
	{
		_qrDatas =(Dictionary<int,QuestrewardData>) channel.PostCommand("getSystemDataList", 50);
		AchievementBusinessObject ao = (AchievementBusinessObject)channel.PostCommand("getBusiness", "achievement");
		// Reset first so that a claimed award clears the badge on the next refresh.
		isNewAward = false;
		foreach (KeyValuePair<int,ProtoUserAchievement> item in ao.achievementList) {
			if(item.Value.status==ProtoUserAchievementStatus.Completed){
				isNewAward=true;
				break;
			}
		}
		foreach (QuestrewardData item in _qrDatas.Values) {
			if(ao.qScore>=item.id && !ao.rrList.Contains(item.id)){
				isNewAward=true;
				break;
			}
		}
	}
	/// <summary>
	/// Order matters here: _uiHome must exist before ShowNewSignIn runs, countObj must be set
	/// before UpdateMailBtnState, and _homeVO must be filled before it is assigned to _uiHome.data.
	/// </summary>
	public override void Init()
	{
		// MainModule's MainBgChange listens for this and shows its background light for bg_main.
		channel.Notify ("backGroundChanger",new object[]{"bg_main"});
		channel.AddDataListener("achievement_notity", OnAwardChange);
		channel.AddDataListener("get_user_achievements", OnGetAchieveBack);
		channel.AddDataListener("show_new_sign_in", ShowNewSignIn);

		_uiHome = AddChild("MainMenuLeft",LayerType.LAYER_UI).GetComponent<UIHome>();
		_uiHome.ShowNewAwardIcon = isNewAward;
		// Called once directly with null, then again on each show_new_sign_in notification.
		ShowNewSignIn(null);
		_uiHome.OnNoticeClick = OnNoticeClick;
		_uiHome.onEmergencyClick = onEmergencyClick;
		_homeVO = new HomeVO();
		UIEventListener.Get(_uiHome.btnSignIn.gameObject).onClick=OnSignInEvt;
		UIEventListener.Get(_uiHome.btnRecharge.gameObject).onClick+=OnRechargeEvt;
		UIEventListener.Get(_uiHome.btnMail.gameObject).onClick+=OnMailEvt;
		UIEventListener.Get (_uiHome.btn_chat.gameObject).onClick += OnClickChat;
		UIEventListener.Get (_uiHome.btn_holiday.gameObject).onClick += OnClickHoli;
		UIEventListener.Get (_uiHome.btn_share.gameObject).onClick += OnClickShare;
		UIEventListener.Get (_uiHome.btn_rank.gameObject).onClick += OnClickRank;
		UIEventListener.Get(_uiHome.btn_shop.gameObject).onClick=OnShopEvt;
		UIEventListener.Get(_uiHome.btn_union.gameObject).onClick=OnUnionEvt;
		UIEventListener.Get(_uiHome.btn_fwheel.gameObject).onClick=OnFWheelEvt;
		UIEventListener.Get (_uiHome.awardBtn).onClick+=onAwardClick;
		UIEventListener.Get(_uiHome.btn_timeShop).onClick=OnClickTimeShopEvt;
		// Lets the network client light the chat badge; Destroy sets this back to null.
		NetClient.instance.mainNewAct = ShowNewChat;
		countObj = (MailBusinessObject)channel.PostCommand("getBusiness", "mail");
		// Rebuilds the Live2D display by clearing any instance and adding a fresh one; OnCloseEvt
		// repeats this whenever a module closes.
		_channel.PostCommand ("removeAllLive2D",new object[]{});
		_channel.PostCommand ("addLive2d",new object[]{});
		UpdateMailBtnState ();
		_channel.AddDataListener ("mail_notify",UpdateMailBtnState);
		channel.AddDataListener("closeModule", OnCloseEvt);
		_channel.Notify ("chat_play_notify", TaskChatEvent.bridge);
		_channel.Notify ("openModuleEnd",new object[0]);

		// Any non-null boss info turns on the emergency entry.
		SceneVO boss = (SceneVO)channel.PostCommand("GetBossInfo",new object[]{});
		if(boss!=null){
			_homeVO.isEmergency=true;
		}else{
			_homeVO.isEmergency=false;
		}

		_isGrayAwardBtn = (bool)channel.PostCommand ("GetButtonIsOpen", 102);
		_homeVO.isGrayAwardBtn=_isGrayAwardBtn;
		_uiHome.SetChannel (channel);
		_uiHome.data = _homeVO;
        
        // Before the first charge the button shows the first-charge art and label; after it, the
        // regular recharge art.
        if (!_gameUserBusinessObject.gameUserProto.hasCharged)
        {
            _uiHome.btnFirstCharge.GetComponent<UISprite>().spriteName = "mainleft_btn_fcuibtn";
            _uiHome.sprFC.spriteName = "mainmanu_img_firstcharge";
            _uiHome.labFC.text = GameTools.ToLanguage("首充");
        }
        else
        {
            _uiHome.btnFirstCharge.GetComponent<UISprite>().spriteName = "mainleft_btn_uibtn";
            _uiHome.sprFC.spriteName = "mainmanu_img_charge";
            _uiHome.labFC.text = GameTools.ToLanguage("充值");
        }

        // Repositioned after the sprites change so the grid reflows the visible buttons.
        _uiHome.uigrid.GetComponent<UIGrid>().Reposition();
	}
	object OnAwardChange(object[] values)
	{
		RefreshNewAward();
		_uiHome.ShowNewAwardIcon = isNewAward;
		return null;
	}
	/// <summary>
	/// Only requests the data; the module is opened in OnGetAchieveBack when the reply is
	/// announced.
	/// </summary>
	private void onAwardClick(GameObject obj){
		_channel.Net.HTTP_GET_USER_ACHIEVEMENTS();
	}
	object OnGetAchieveBack(object[] objs)
	{
		channel.PostCommand("moduleAdd", ModuleConst.MODULE_ACHIEVE);
		return null;
	}
	/// <summary>
	/// Shows the sign-in badge when counter 905 is missing or its num is zero, and hides it for any
	/// other value; the arguments are ignored.
	/// </summary>
	object ShowNewSignIn(object[] value){
		CountListBusinessObject cb = (CountListBusinessObject)channel.PostCommand("getBusiness", "countList");
		ProtoUserCount count = cb.GetCountByID(905);
		if(count != null){
			if(count.num == 0) 			_uiHome.newSignIcon.SetActive(true);
			else 						_uiHome.newSignIcon.SetActive(false);
		}else{
			_uiHome.newSignIcon.SetActive(true);
		}
		return null;
	}
	void ShowNewChat(){
		NGUITools.SetActive (_uiHome.newChat, true);
	}
	/// <summary>
	/// Each click adds a new chat panel with a fresh PeopleChatMono, then clears the unread badge
	/// that ShowNewChat sets.
	/// </summary>
	void OnClickChat(GameObject btn){
		GameObject chatgo = AddChild ("PeopleChatPanel", LayerType.LAYER_UI);
		PeopleChatMono chatmono = (PeopleChatMono)chatgo.AddComponent<PeopleChatMono> ();
		chatmono.SetChannel (_channel);
		NGUITools.SetActive (_uiHome.newChat, false);
	}
	
	private void OnNoticeClick(int index)
	{
        
	}
	/// <summary>
	/// Sets enemy mode, then asks MainModule, which listens on changeModule, to switch to the
	/// strike module.
	/// </summary>
	void onEmergencyClick ()
	{
		channel.PostCommand( "SetEnemey" ,new object[]{true});
		channel.Notify ("changeModule", ModuleConst.MODULE_STRIKE);
	}
	object OnCloseEvt (object[] values)
	{
		_channel.PostCommand ("removeAllLive2D",new object[]{});
		_channel.PostCommand ("addLive2d",new object[]{});
		return null;
	}
	/// <summary>
	/// Recomputes visibility for the whole menu, not just mail, then reflows the grid. Mail shows
	/// only with at least one mail id. Holiday hides once sevenDayAwardGetedDays reaches 7;
	/// otherwise its mark shows while sevenDaySurplusGetDays is positive. Union appears from level
	/// 15.
	/// </summary>
	object UpdateMailBtnState (params object[] args){
		
		if (countObj.GetMailIDs () == null || countObj.GetMailIDs ().Count == 0) {
			_uiHome.btnMail.gameObject.SetActive(false);
		} else {
			_uiHome.btnMail.gameObject.SetActive(true);
		}

        if (_gameUserBusinessObject.gameUserProto.sevenDayAwardGetedDays > 6)
        {
            _uiHome.btn_holiday.SetActive(false);
        }
        else
        {
            _uiHome.btn_holiday.SetActive(true);

            if (_gameUserBusinessObject.gameUserProto.sevenDaySurplusGetDays > 0)
            {
                _uiHome.holimark.SetActive(true);
            }
            else
            {
                _uiHome.holimark.SetActive(false);
            }
        }
        _uiHome.btnSignIn.gameObject.SetActive(true);

		// The award, shop and rank buttons follow the server's open flags; shop and rank query the
		// same id.
		if ((bool)_channel.PostCommand ("GetButtonIsOpen", 106)) {
			_uiHome.awardBtn.SetActive(true);
		} else {
			_uiHome.awardBtn.SetActive(false);
		}
		

		if ((bool)_channel.PostCommand ("GetButtonIsOpen", 208)) {
			_uiHome.btn_shop.gameObject.SetActive(true);
		} else {
			_uiHome.btn_shop.gameObject.SetActive(false);
		}
		
		if (_gameUserBusinessObject.gameUserProto.level > 14) {
			_uiHome.btn_union.SetActive (true);
		} else {
			_uiHome.btn_union.SetActive (false);
		}

		if ((bool)_channel.PostCommand ("GetButtonIsOpen", 208)) {
			_uiHome.btn_rank.SetActive (true);
		} else {
			_uiHome.btn_rank.SetActive (false);
		}

		// Share needs Const.isShowVIP and a retail id other than the excluded one.
		if (Const.isShowVIP) {
			if (SDKMono.retailID.Equals("0031"))  
			{
				_uiHome.btn_share.SetActive (false);

			} else {
				_uiHome.btn_share.SetActive (true);
			}
		} else {
			_uiHome.btn_share.SetActive (false);
		}
		// Reflowed after the visibility changes so hidden buttons leave no gaps.
		_uiHome.uigrid.GetComponent<UIGrid>().Reposition ();
		return null;
	}
	/// <summary>
	/// Opens the first-charge panel before the first charge and the recharge module after it;
	/// Live2D is cleared in both cases.
	/// </summary>
	private void  OnRechargeEvt(GameObject obj)
	{
		if (!_gameUserBusinessObject.gameUserProto.hasCharged) {
			channel.PostCommand ("removeAllLive2D",new object[]{});
			GameObject firstChargeReward = AddChild ("FirstChargeReward", LayerType.LAYER_UI);
			firstChargeReward.GetComponent<FirstChargeMono> ().SetChannel (channel);
		} else {
			channel.PostCommand ("removeAllLive2D",new object[]{});
			channel.PostCommand("moduleAdd",ModuleConst.MODULE_RECHARGE);
		}
	}
	private void OnSignInEvt (GameObject obj)
	{
		channel.PostCommand ("removeAllLive2D",new object[]{});
		channel.PostCommand ("moduleAdd", ModuleConst.MODULE_SIGNIN);
		

	}
	private void OnMailEvt (GameObject obj)
	{
		channel.PostCommand ("moduleAdd", ModuleConst.MODULE_MAIL);
	}
	void OnClickHoli (GameObject obj)
	{
		GameObject holiday = AddChild ("HolidayRewards", LayerType.LAYER_UI);
		HolidayMono holi = holiday.AddComponent<HolidayMono> ();
		holi.SetChannel (channel);

	}
	/// <summary>
	/// Opens a community page for area versions 1 and 2 only; other areas, or VIP display turned
	/// off, do nothing.
	/// </summary>
	private void OnClickShare(GameObject obj)
	{
		if (Const.isShowVIP)
		{
			if (SDKMono.areaversion == 1)
			{
				Application.OpenURL("https://community.example/page-tw/");
			}
			else if (SDKMono.areaversion == 2)
			{
				Application.OpenURL("https://community.example/page-sea");
			}
		}
	}

	/// <summary>
	/// Sets RankingIndex to 1 before adding the module so that ranking is the one opened.
	/// </summary>
	void OnClickRank(GameObject obj)
	{
		ActivityBusinessObject activity = channel.PostCommand("getBusiness", new object[]{"activity"}) as ActivityBusinessObject;
		activity.RankingIndex = 1;
		channel.PostCommand("moduleAdd", ModuleConst.MODULE_RANK);
	}
	/// <summary>
	/// Only issues the shop request; no module is added here.
	/// </summary>
	void OnShopEvt(GameObject obj)
	{
		channel.Net.HTTP_MERITSHOPINFO();
	}
	void OnFWheelEvt(GameObject obj)
	{
		channel.Net.HTTP_GET_WHEELOFFORTUNE();
	}
	void OnClickTimeShopEvt (GameObject btn)
	{
		_gameUserBusinessObject.TimeShopEnter = 1;
		channel.Net.HTTP_GET_LIMITEDSTORES();
	}

	/// <summary>
	/// A user without a union id opens the union module; a user with one fetches that union's data
	/// instead.
	/// </summary>
	void OnUnionEvt(GameObject obj)
	{
		if(string.IsNullOrEmpty(_gameUserBusinessObject.gameUserProto.UnionId)){
			channel.PostCommand ("moduleAdd", ModuleConst.MODULE_UNION);
		}else{
			_channel.Net.HTTP_GET_UNION(_gameUserBusinessObject.gameUserProto.UnionId);
		}
	}

	/// <summary>
	/// Undoes Init's listeners, removes Live2D, destroys the menu object and clears the chat
	/// callback so the network client stops reaching _uiHome.
	/// </summary>
	public override void Destroy()
	{
		channel.RemoveDataListener ("mail_notify",UpdateMailBtnState);
		channel.PostCommand ("removeAllLive2D",new object[]{});
		channel.RemoveDataListener("achievement_notity", OnAwardChange);
		channel.RemoveDataListener("get_user_achievements", OnGetAchieveBack);
		channel.RemoveDataListener("show_new_sign_in", ShowNewSignIn);
		channel.RemoveDataListener("closeModule", OnCloseEvt);
		NGUITools.Destroy(_uiHome.gameObject);
		NetClient.instance.mainNewAct = null;
	}
}
