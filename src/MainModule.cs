/*
 * Owns the persistent main frame: a top bar with level, VIP, energy, coin and crystal, a tab bar,
 * and the switching between tab modules. The constructor registers some channel listeners and
 * preloads prefabs. Init builds ViewMain and the root background and selects the tab for
 * currentModule; Destroy tears both down. Tab clicks, changeModule notifications and most Open
 * methods all go through MainModuleChange, which removes the current module, updates the tab and
 * GameState.currentScene, clears sub-modules and adds the new one. user_notify and
 * refresh_user_energy rerun UpdateData against _uiMain.
 */
using System;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;
public class MainModule : BaseModule 
{
	/// <summary>
	/// Fetched with the same getBusiness user command as _userInfo; this field serves charge and
	/// web-login state, while _userInfo feeds the top bar and the energy check.
	/// </summary>
	private GameUserBusinessObject _gameUserBusinessObject;
	private UIMain _uiMain;
	private GameUserBusinessObject _userInfo;
	private ExpData _data;
	private VipData _vipData;
	/// <summary>
	/// The module last added through moduleAdd; it starts at MODULE_HOME and only MainModuleChange
	/// updates it.
	/// </summary>
	private ModuleConst currentModule;
	private TaskBusinessObject _taskBusinessObj;
	private SupporterBusinessObject _supportBusinessObject;
    private GameObject mainBgLight;
    /// <summary>
    /// Ticks of the last accepted tab click, used to drop clicks that come less than 400 ms apart.
    /// </summary>
    private long tick;
	public MainModule(CommandChannel c) : base (c){
		_gameUserBusinessObject = c.PostCommand("getBusiness", "user")as GameUserBusinessObject;
		_userInfo = (GameUserBusinessObject)channel.PostCommand ("getBusiness", "user");
		_taskBusinessObj = (TaskBusinessObject)channel.PostCommand ("getBusiness", "task");
		_supportBusinessObject =  (SupporterBusinessObject)channel.PostCommand ("getBusiness", "supporter");
		// The level and VIP rows are read here first. UpdateData reloads both rows, so a level-up
		// picks up the new max energy and upgradeExp.
		_data = (ExpData)channel.PostCommand("getSystemData", 23, _userInfo.gameUserProto.level);
		_vipData = (VipData)channel.PostCommand("getSystemData", 73, _userInfo.gameUserProto.vipLevel+1);
		// These listeners are registered at construction and the rest in Init; Destroy removes
		// both sets.
		channel.AddDataListener ("changeModule",OnChangeModule);
		channel.AddDataListener ("refresh_user_energy",GameUserChangeEvt);
		channel.AddDataListener ("HideMain",OnHideMain);
		channel.AddDataListener("tasks_notify",OnTaskRefresh);
		channel.AddDataListener("supporter_notify",OnSupportRefresh);
		currentModule = ModuleConst.MODULE_HOME;

		StartPreLoad(new string[]{"ViewMain","MainBgLight","FirstChargeReward","goodsItem", "AdvertisePanel"});
	}
    /// <summary>
    /// Lights the red mark when any room task exists; values defaults to null so Init can call it
    /// directly.
    /// </summary>
    object OnTaskRefresh(object[] values=null)
    {
        _uiMain.redObj.SetActive(_taskBusinessObj!=null&&_taskBusinessObj.GetRoomTaskList().Count > 0);
        return null;
    }
	/// <summary>
	/// 招募申请是否可以激活
	/// </summary>
	/// <param name="values">Values.</param>
	object OnSupportRefresh(object[] values)
	{
		SupportHaveCanClear ();
		return null;
	}

	/// <summary>
	/// 招募申请是否可以激活
	/// </summary>
	void SupportHaveCanClear()
	{
		System.Collections.Generic.List<int> supporterIds =  _supportBusinessObject.GetSupporterIDs();
		
		// Walks the supporters in order; one counts once its pieceCount reaches the number in its
		// support row. The first locked one that counts shows the flag and stops the loop, and an
		// unlocked one that counts hides it. For example, A unlocked with 10 of 10 pieces hides
		// the flag, then B locked with 12 of 10 shows it. If no supporter counts, the flag keeps
		// its previous state.
		for (int i =0; i<supporterIds.Count; i++) {
			ProtoUserSupporter protoUserSupporter	= 	_supportBusinessObject.GetSupporterByID(supporterIds[i]);
			SupportData supportData = (SupportData)_channel.PostCommand("getSystemData", 69, protoUserSupporter.supporterId);
			int limitNumber = supportData.number;
			if (protoUserSupporter.pieceCount >= limitNumber) {
				if(!protoUserSupporter.unlocked)
				{
					_uiMain.supportCanClearFlag.gameObject.SetActive(true);
					break;
				}else{
					_uiMain.supportCanClearFlag.gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// values[0] true hides the main view and false shows it, the reverse of showMainMenu.
	/// </summary>
	GameObject OnHideMain (object[] values)
	{
		bool goOrNo = (bool)values [0];
		if (goOrNo) {
			_uiMain.gameObject.SetActive(false);
		} else {
			_uiMain.gameObject.SetActive(true);
		}
		return null;
	}
	object OnChangeModule(object[] values)
	{
		// The first payload value is read as an int and converted to ModuleConst.
		ModuleConst module = (ModuleConst)(int)values[0];
		MainModuleChange(module);
		return null;
	}
	object StrikeQuitEvt(object[] values)
	{
		return null;
	}
	public override void Init()
	{
		channel.AddDataListener("user_notify", GameUserChangeEvt);
		channel.AddDataListener("freeDevelopTip", setFreeDevTip);
		channel.AddDataListener("showMainMenu", showMainMenu);
		channel.AddDataListener ("backGroundChanger", MainBgChange);
		channel.AddDataListener ("showAdvPanel",ShowAdv);
		channel.PostCommand("moduleAdd", ModuleConst.MODULE_ROOT_BG);
		GameObject mainObj = AddChild("ViewMain", LayerType.LAYER_UI);
		_uiMain = mainObj.GetComponent<UIMain>();
		// UpdateData writes into _uiMain, so it runs only after the view exists.
		UpdateData();

		UIEventListener.Get(_uiMain.btnBuyEnergy).onClick = OpenEnergyModule;
		UIEventListener.Get(_uiMain.btnBuyDiamond).onClick = OnRechargeEvt;
		UIEventListener.Get(_uiMain.btnBuyCoin).onClick = OnBuyCoinEvt;
		UIEventListener.Get(_uiMain.btnUserInfo.gameObject).onClick = OpenUserInfo;
		_uiMain.onTabClick = OnTabClickEvt;

		// Picks the tab and GameState scene from currentModule, which is MODULE_HOME on first
		// open.
		switch (currentModule) {
		case ModuleConst.MODULE_STRIKE:
			_uiMain.TabIndex=TabName.strike;
			GameState.currentScene=ModuleConst.MODULE_STRIKE;
			break;
		case ModuleConst.MODULE_MAINGIRLS:
			_uiMain.TabIndex=TabName.armgrils;
			GameState.currentScene=ModuleConst.MODULE_MAINGIRLS;
			break;
		case ModuleConst.MODULE_WAREHOUSE:
			_uiMain.TabIndex=TabName.equi;
            GameState.currentScene = ModuleConst.MODULE_WAREHOUSE;
			break;
		case ModuleConst.MODULE_DEVELOP:
			_uiMain.TabIndex=TabName.dev;
			GameState.currentScene=ModuleConst.MODULE_DEVELOP;
			break;
		case ModuleConst.MODULE_FRIEND:
			_uiMain.TabIndex=TabName.friend;
			GameState.currentScene=ModuleConst.MODULE_FRIEND;
			break;
		default:
			_uiMain.TabIndex=TabName.main;
			GameState.currentScene=ModuleConst.MODULE_HOME;
			// On the home tab, a web login with siteShow 1 shows the advertise panel; clearing
			// webonlogin keeps later Init calls from showing it again.
			if(Const.siteShow == 1 && _gameUserBusinessObject.webonlogin){
				Open();
				_gameUserBusinessObject.webonlogin = false;
			}
			break;
		}
		OnTaskRefresh();
		SupportHaveCanClear ();
        ioo.HallFrameManage();
		channel.Notify("main_open_end");
	}

	/// <summary>
	/// Creates MainBgLight on the first bg_main and reuses it afterwards; any other background only
	/// hides it. The layer is reset to Default on the root and its direct children, since iterating
	/// a Transform visits only direct children.
	/// </summary>
	object MainBgChange(params object[] values)
	{
		string str = (string)values[0];
        if (str == "bg_main")
        {
            if (mainBgLight == null)
            {
                mainBgLight = AddChild("MainBgLight", LayerType.LAYER_UI);
            }
            else {
                mainBgLight.gameObject.SetActive(true);
            }
            mainBgLight.gameObject.layer = LayerMask.NameToLayer("Default");
            foreach (Transform ev in mainBgLight.transform)
            {
                ((GameObject)ev.gameObject).layer = LayerMask.NameToLayer("Default");
            }
        }
        else {
            if (mainBgLight != null)
                mainBgLight.gameObject.SetActive(false);
        }
		return null;
	}
	/// <summary>
	/// true shows and false hides the main view.
	/// </summary>
	object showMainMenu(params object[] values)
	{
		bool isshow = (bool)values[0];
		NGUITools.SetActive(_uiMain.gameObject, isshow);
		return null;
	}
	object setFreeDevTip(params object[] values)
	{
		bool sort = (bool)values[0];
		// Skipped while _uiMain is unset; this listener is registered in Init before the view is
		// assigned.
		if(_uiMain!=null){
			NGUITools.SetActive(_uiMain.signFreeDev, sort);
		}
		return null;
	}
	object GameUserChangeEvt(object[] values)
	{
		UpdateData();
		return null;
	}
	/// <summary>
	/// The strike tab passes false to SetEnemey before switching, while HomeModule's emergency
	/// entry passes true.
	/// </summary>
	public void OpenStrikeModule()
	{
		channel.PostCommand( "SetEnemey" ,new object[]{false});
		MainModuleChange(ModuleConst.MODULE_STRIKE);
	}
	public void OpenHomeModule()
	{
		MainModuleChange(ModuleConst.MODULE_HOME);
	}
	/// <summary>
	/// Reselecting the current module is ignored, except strike, which is always reloaded.
	/// Otherwise it removes the current module, updates the tab and scene when the view exists,
	/// removes the support, equip-setting and ready-fight sub-modules, and adds the new module.
	/// READY_FIGHT reuses the strike tab and scene. Develop, and any module without its own case
	/// (home included), also sends HTTP_REFRESH(0).
	/// </summary>
	void MainModuleChange(ModuleConst module)
	{
		if(currentModule==module && currentModule!=ModuleConst.MODULE_STRIKE){
			return;
		}
		channel.PostCommand("moduleRemove", currentModule);
		if(_uiMain != null)
		{
			switch (module) {
			case ModuleConst.MODULE_STRIKE:
				_uiMain.TabIndex=TabName.strike;
				GameState.currentScene=ModuleConst.MODULE_STRIKE;
				break;
			case ModuleConst.MODULE_READY_FIGHT:
				_uiMain.TabIndex=TabName.strike;
				GameState.currentScene=ModuleConst.MODULE_STRIKE;
				break;
			case ModuleConst.MODULE_MAINGIRLS:
				_uiMain.TabIndex=TabName.armgrils;
				GameState.currentScene=ModuleConst.MODULE_MAINGIRLS;
				break;
			case ModuleConst.MODULE_WAREHOUSE:
				_uiMain.TabIndex=TabName.equi;
				GameState.currentScene=ModuleConst.MODULE_WAREHOUSE;
				break;
			case ModuleConst.MODULE_DEVELOP:
				_uiMain.TabIndex=TabName.dev;
				GameState.currentScene=ModuleConst.MODULE_DEVELOP;
				_channel.Net.HTTP_REFRESH(0);
				break;
			case ModuleConst.MODULE_FRIEND:
				_uiMain.TabIndex=TabName.friend;
				GameState.currentScene=ModuleConst.MODULE_FRIEND;
				break;
			default:
				_uiMain.TabIndex=TabName.main;
				GameState.currentScene=ModuleConst.MODULE_HOME;
				_channel.Net.HTTP_REFRESH(0);
				break;
			}
		}
		channel.PostCommand("moduleRemove",ModuleConst.MODULE_SUPPORT_GIRLS);
		channel.PostCommand("moduleRemove",ModuleConst.MODULE_EQUIP_SETTING);
		channel.PostCommand("moduleRemove",ModuleConst.MODULE_READY_FIGHT);
		// Recorded before moduleAdd so the next change removes this module.
		currentModule = module;
		channel.PostCommand("moduleAdd", module);
	}
	public void OpenEquipModule()
	{
        
			MainModuleChange(ModuleConst.MODULE_WAREHOUSE);
        
	}
	public void OpenArmGrilModule ()
	{
        
			MainModuleChange(ModuleConst.MODULE_MAINGIRLS);
        
	}
	/// <summary>
	/// Only requests the develop data; no module change happens here.
	/// </summary>
	public void OpenDevelopeModule()
	{
			channel.Net.HTTP_GET_OPEN_DEV ();
	}
	public void OpenFriendModule()
	{
        
			MainModuleChange(ModuleConst.MODULE_FRIEND);
        
	}
	public void OpenUserInfo(GameObject obj)
	{
        

		SoundManager.PlaySound (4132);
		channel.PostCommand ("removeAllLive2D",new object[]{});
		channel.PostCommand("moduleAdd", ModuleConst.MODULE_USERINFO);
	}
	public void OpenEnergyModule(GameObject obj)
	{
        
		SoundManager.PlaySound (4132);
		// Below 9999 energy the energy module opens; at or above it an alert is shown instead.
		if(_userInfo.gameUserProto.energy<9999){
			channel.PostCommand("moduleAdd", ModuleConst.MODULE_ENERGY);
		}else{
			Alert.Show (60042, 1, null, null, null);
		}
	}
	public void OnBuyCoinEvt (GameObject obj)
	{
        
		SoundManager.PlaySound (4132);
		channel.PostCommand ("moduleAdd", ModuleConst.MODULE_BUY_COIN);
	}
	/// <summary>
	/// Destroys the background light and the view, then removes the root background module and
	/// every listener added by the constructor and Init.
	/// </summary>
	public override void Destroy()
	{
        if (mainBgLight != null)
        {
            UnityEngine.Object.DestroyObject(mainBgLight.gameObject);
        }
		channel.RemoveDataListener("user_notify", GameUserChangeEvt);
		UnityEngine.Object.DestroyObject(_uiMain.gameObject);
		channel.PostCommand ("moduleRemove",ModuleConst.MODULE_ROOT_BG);
		channel.RemoveDataListener ("changeModule",OnChangeModule);
		channel.RemoveDataListener ("refresh_user_energy",GameUserChangeEvt);
		channel.RemoveDataListener ("freeDevelopTip", setFreeDevTip);
		channel.RemoveDataListener ("showMainMenu", showMainMenu);
		channel.RemoveDataListener ("HideMain",OnHideMain);
		channel.RemoveDataListener("tasks_notify",OnTaskRefresh);
		channel.RemoveDataListener ("backGroundChanger", MainBgChange);
		channel.RemoveDataListener ("showAdvPanel",ShowAdv);
		channel.RemoveDataListener("supporter_notify",OnSupportRefresh);
	}
	/// <summary>
	/// Wires a loaded ViewMain the same way Init does; handlers are assigned with =, so a repeat
	/// call replaces them instead of stacking them.
	/// </summary>
	public void MainLoadComplete(GameObject obj)
	{
		_uiMain = obj.GetComponent<UIMain>();
		UpdateData();
		
		UIEventListener.Get(_uiMain.btnBuyEnergy).onClick = OpenEnergyModule;
		UIEventListener.Get(_uiMain.btnBuyDiamond).onClick = OnRechargeEvt;
		UIEventListener.Get(_uiMain.btnBuyCoin).onClick = OnBuyCoinEvt;
		UIEventListener.Get(_uiMain.btnUserInfo.gameObject).onClick = OpenUserInfo;
		_uiMain.onTabClick = OnTabClickEvt;
	}
	/// <summary>
	/// The sound plays even for dropped clicks. Ticks are 100 ns units, so clicks 250 ms apart give
	/// 2,500,000 ticks, divided by 10,000 per ms to 250, which is under 400, so the second click is
	/// dropped. tick starts at 0, so the first click always passes.
	/// </summary>
	private void OnTabClickEvt(TabName tabName)
	{
        SoundManager.PlaySound(4132);
        if ((System.DateTime.Now.Ticks-tick)/TimeSpan.TicksPerMillisecond<400)
        {
            return;
        }
        tick = System.DateTime.Now.Ticks;
		switch (tabName) {
		case TabName.strike:
			OpenStrikeModule();
			break;
		case TabName.main:
			OpenHomeModule();
			break;
		case TabName.armgrils:
			OpenArmGrilModule();
			break;
		case TabName.equi:
			OpenEquipModule();
			break;
		case TabName.dev:
			OpenDevelopeModule();
			break;
		case TabName.friend:
			OpenFriendModule();
			break;
		}
	}
	private void OnRechargeEvt(GameObject obj)
	{
        SoundManager.PlaySound(4132);
		if (!_gameUserBusinessObject.gameUserProto.hasCharged) {
			channel.PostCommand ("removeAllLive2D",new object[]{});
			GameObject firstChargeReward = AddChild("FirstChargeReward", LayerType.LAYER_UI);
			firstChargeReward.GetComponent<FirstChargeMono>().SetChannel (channel);
		} else {
			channel.PostCommand ("removeAllLive2D",new object[]{});
			channel.PostCommand ("moduleAdd", ModuleConst.MODULE_RECHARGE);
		}


	}
	public void UpdateData()
	{
		_data = (ExpData)channel.PostCommand("getSystemData", 23, _userInfo.gameUserProto.level);
		_vipData = (VipData)channel.PostCommand("getSystemData", 73, _userInfo.gameUserProto.vipLevel+1);
		// The VIP label shows the level field of the row read with vipLevel+1.
		_uiMain.vip.text = "VIP."+_vipData.level;
		_uiMain.labLevel.text = "Rank."+_userInfo.gameUserProto.level+"";
		// Max energy is the level row's maxEnergy plus the VIP row's maxpower: energy 60,
		// maxEnergy 100 and maxpower 20 show 60/120 and fill the slider to 0.5.
		_uiMain.labEnergy.text = _userInfo.gameUserProto.energy+"/"+(_data.maxEnergy+_vipData.maxpower);
		_uiMain.labCoin.text = _userInfo.gameUserProto.coin+"";
		_uiMain.labDiamond.text = _userInfo.gameUserProto.crystal+"";
		_uiMain.labNickName.text = _userInfo.gameUserProto.nickName;
		_uiMain.sliderEnergy.value = (float)(_userInfo.gameUserProto.energy/(float)(_data.maxEnergy+_vipData.maxpower));
		// The experience fill is experience divided by upgradeExp from the level row loaded above.
		_uiMain.expSlider.fillAmount = (float)_userInfo.gameUserProto.experience/(float)_data.upgradeExp;
		_uiMain.isOpen = (bool)channel.PostCommand ("GetButtonIsOpen", 103);
		_uiMain.SetVIPVisible (Const.isShowVIP);

	}
	/// <summary>
	/// Each call adds a new panel; value[0] must be the site string, as Open sends it.
	/// </summary>
	public object ShowAdv(object[] value){
		GameObject advPanel = AddChild ("AdvertisePanel", LayerType.LAYER_UI);
		AdvMono mono = advPanel.AddComponent<AdvMono> ();
		mono.SetChannel (_channel);
		mono.website = (string)value [0];
		return null;
	}
	/// <summary>
	/// Sends the site URL through showAdvPanel, which ShowAdv in this module handles; nothing
	/// happens when siteShow is 0.
	/// </summary>
	void Open(){
		if (Const.siteShow != 0) {
			_channel.Notify ("showAdvPanel", Const.siteURL);
		}
	}
}
