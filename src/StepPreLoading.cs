/*
 * Drives the loading screen shown when switching to the hall, to one of several hall sub-screens,
 * or to battle. SetChannel registers channel listeners that start a preload. Each preload clears
 * the resource dictionary, builds a resource list, records its distinct names for progress polling
 * in Update, and starts a batch load that ends in LoadingEnd. LoadingEnd opens the target modules.
 * For battle and hall it closes the screen itself; for the other targets, closing waits for the
 * "main_open_end" notice that TurnOtherNext handles. isNowLoading blocks a new preload until
 * CloseLoading clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StepPreLoading:BaseMono
{
	private UIProgressBar loadProgress;
	private bool isLoading;
	private float loadProNum;
	private CommandChannel _channel;
	private TargetType targetType;
	private UITexture Texture_bg;
	private GameObject activeManager;
	private UILabel Label_tips;
	private List<LoadingtipsData> loadTipsList;
	private GameUserBusinessObject _gameUserBusinessObject;
	private TaskBusinessObject _taskBusiness;

	/// <summary>
	/// Distinct resource names of the current batch; Update polls progress only while this list is
	/// non-empty.
	/// </summary>
	private List<string> loadNames = new List<string>();
	
	private bool isNowLoading;

	void Start()
	{
		loadProgress=this.GetChildComponent<UIProgressBar>(self,"loadProgress");
		activeManager=this.GetChild(self,"activeManager");
		Texture_bg = GetChildComponent<UITexture>(self, "Texture_bg");
		Label_tips = GetChildComponent<UILabel>(self, "Label_tips");
		loadProgress.value=0;
	}
	int count =0;
	void Update()
	{
		if(isLoading){
			count ++;
			// Polls once every 11 frames: count climbs to 11, passes the check and resets to 0.
			if(count > 10 && loadNames.Count > 0){
				count = 0;
				loadProNum = ioo.resourceManager.GetLoadProgress(loadNames);
				// Battle progress goes out through the channel instead of this screen's own bar.
				if(targetType == TargetType.battle)
				{
					_channel.Notify("setLoadPercent",loadProNum);
				}else
				{
					loadProgress.value=loadProNum;
				}
			}
		}
	}
	
	void LoadingEnd()
	{
		// Clearing the flag and the names first stops Update from overwriting the final value of
		// 1.
		isLoading=false;
		loadNames.Clear();

		if(targetType == TargetType.battle)
		{
			_channel.Notify("setLoadPercent",1f);
		}else
		{
			loadProgress.value=1;
		}
		switch(targetType){
		case TargetType.battle:
				_channel.PostCommand ("enterSceneReady");
				ioo.BattleFrameManage ();
				Invoke ("CloseLoading",1f);
				break;
		case TargetType.hall:
				_channel.PostCommand("moduleAdd",ModuleConst.MODULE_MAIN);
				_gameUserBusinessObject = (GameUserBusinessObject) _channel.PostCommand("getBusiness", "user");
				_taskBusiness = _channel.PostCommand("getBusiness", "task") as TaskBusinessObject;
				// In the check inside, && binds tighter than ||. So it passes when the task object
				// exists with no main task left, or when the channel reports button 302 open.
				if(_gameUserBusinessObject != null)
				{
					//主线任务执行完毕 或者 引导已完成
					if (_taskBusiness != null && _taskBusiness.GetMainTask() == null || (bool)_channel.PostCommand("GetButtonIsOpen",302))
					{
						if(_gameUserBusinessObject.gameUserProto.isDailyFirstLogin)
						{
							_channel.PostCommand("moduleAdd",ModuleConst.MODULE_SIGNIN);
						}
						//判断昵称的最后放置,因为要在签到之后弹出...
						if(string.IsNullOrEmpty(_gameUserBusinessObject.gameUserProto.nickName))
						{
								_channel.PostCommand("moduleAdd", ModuleConst.MODULE_SET_NICKNAME);
						}
					}
				}

				
				// The home module is added on every hall load, after any sign-in or nickname
				// module.
				_channel.PostCommand("moduleAdd",ModuleConst.MODULE_HOME);
				Invoke ("CloseLoading",1f);
				break;
		// These targets only add the main module here; the screen stays up until TurnOtherNext
		// handles "main_open_end".
		case TargetType.equipSetting:
				_channel.PostCommand ("moduleAdd", ModuleConst.MODULE_MAIN);
                break;
		case TargetType.dev:
				_channel.PostCommand ("moduleAdd", ModuleConst.MODULE_MAIN);
                break;
        case TargetType.strike:
                _channel.PostCommand ("moduleAdd", ModuleConst.MODULE_MAIN);
                break;
		}
	}

	object TurnOtherNext(object[] values)
	{
		// Hall and battle are not listed, so for them this notice does nothing; each listed target
		// closes the screen one second after starting its switch.
		switch(targetType){
		case TargetType.equipSetting:
				_channel.Notify("changeModule",ModuleConst.MODULE_EQUIP_SETTING);
				Invoke ("CloseLoading",1f);
				break;
		case TargetType.dev:
				_channel.Net.HTTP_GET_OPEN_DEV();
				Invoke ("CloseLoading",1f);
                break;
        case TargetType.strike:
                _channel.Notify("changeModule",ModuleConst.MODULE_STRIKE);
				Invoke ("CloseLoading",1f);
                break;  
		}
		return null;
	}

	void CloseLoading()
	{
		NGUITools.SetActive(activeManager,false);
        // Drops the background texture reference, so the texture is no longer referenced when
        // UnloadUnusedAssets runs below.
        Texture_bg.mainTexture = null;
		// Resetting isNowLoading here is what lets the next PreLoadHall or PreLoadBattle run.
		isNowLoading=false;
		_channel.PostCommand ("hideNetLoading");

        Resources.UnloadUnusedAssets();
	}

	void StartLoading()
	{
		loadProgress.value=0;
		isLoading=true;
	}


	object SetPreLoadImg(object[] values)
	{
		// Random.Range with ints excludes the upper bound, so the name runs from bg_loading_1
		// through bg_loading_5.
		string resName = "bg_loading_"+UnityEngine.Random.Range(1,6);
        _channel.PostCommand("setUITexture",Texture_bg,resName);
		//加载提示随机生成
		if(loadTipsList == null)
		{
			// The tips table is read once and cached for later calls.
			loadTipsList = new List<LoadingtipsData>((_channel.PostCommand("getSystemData",(int)(SystemData.loadingTips)) as Dictionary<int,LoadingtipsData>).Values);
		}
		// The int overload of Random.Range excludes Count, so the index runs from 0 to Count - 1.
		Label_tips.text = loadTipsList[Mathf.RoundToInt(UnityEngine.Random.Range(0,loadTipsList.Count))].tips;
		return null;
	}
	
	object PreLoadHall(object[] values)
	{
		// A request that arrives while another load is still on screen is ignored.
		if (isNowLoading) return null;
		
		ioo.HallFrameManage();
		isNowLoading=true;
		if(values != null)
		{
			// values[0] carries the target as an int and selects the extra resources below; with
			// no values, the target is the hall.
			targetType = (TargetType)(int)values[0];
		}else
		{
			targetType=TargetType.hall;
		}

		NGUITools.SetActive(activeManager,true);//显示加载view
		ioo.resourceManager.ClearResDic();
		List<ResData> ResList=new List<ResData>();

		ResList.Add(ioo.resourceManager.InitResData(GameState.Geti18nName("commonAtlas"),ResType.share,true));
		ResList.AddRange(ioo.resourceManager.GetRelyList("ViewMain"));
		ResList.AddRange(ioo.resourceManager.GetRelyList("MainBgLight"));
		ResList.AddRange(ioo.resourceManager.GetRelyList("FirstChargeReward"));
        ResList.AddRange(ioo.resourceManager.GetRelyList("goodsItem"));
        switch(targetType){
		case TargetType.hall:
            ResList.AddRange(ioo.resourceManager.GetRelyList("MainMenuLeft"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("FirstChargeReward"));
            ResList.AddRange(ioo.resourceManager.GetRelyList("goodsItem"));
            break;
		case TargetType.equipSetting:
            ResList.AddRange(ioo.resourceManager.GetRelyList("UIEquipSetting"));
            ResList.AddRange(ioo.resourceManager.GetRelyList("AGIconItem"));
            ResList.AddRange(ioo.resourceManager.GetRelyList("EquipListItem"));
                break;
		case TargetType.dev:
			ResList.AddRange(ioo.resourceManager.GetRelyList("dev"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("BreakThough"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("TempDev"));
            break;
        case TargetType.strike:
			ResList.AddRange(ioo.resourceManager.GetRelyList("ChapterInfo"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("StrikeLevelSelected_Test"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("BriefReport"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("AwardBox"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("BoxItem"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("UILevelItem_0"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("UILevelItem_1"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("UILevelItem1"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("carrowmv_end"));
			ResList.AddRange(ioo.resourceManager.GetRelyList("RewardItem"));
            break;
		}
		
		loadNames.Clear ();
		// The lists may repeat a resource, so loadNames keeps each name once and progress is
		// measured over distinct names.
		foreach (ResData data in ResList)
		{
			if (!loadNames.Contains(data.name)) {
				loadNames.Add (data.name);
			}
		}
		StartLoading ();
		ioo.resourceManager.StartLoadMore(ResList,null,LoadingEnd);

		//启动聊天连接
		ioo.httpManager.OpenChatConnect ();
		return null;
	}

	object PreLoadBattle(object[] values)
	{
		if (isNowLoading) return null;

		isNowLoading=true;
		targetType=TargetType.battle;

		ioo.resourceManager.ClearResDic ();

		List<ResData> ResList=new List<ResData>();

		ResList.Add(ioo.resourceManager.InitResData(GameState.Geti18nName("battleAtlas"),ResType.share,true));
		ResList.Add(ioo.resourceManager.InitResData("battleTexture",ResType.share,true));
		ResList.AddRange(ioo.resourceManager.GetRelyList("AddonsBar"));
		ResList.AddRange(ioo.resourceManager.GetRelyList("BattleUI"));
		ResList.AddRange(ioo.resourceManager.GetRelyList("BuffBar"));
		ResList.AddRange(ioo.resourceManager.GetRelyList("BulletTime"));
		ResList.AddRange(ioo.resourceManager.GetRelyList("GunPower"));
		ResList.AddRange(ioo.resourceManager.GetRelyList("MonsterHPBar"));
		ResList.AddRange(ioo.resourceManager.GetRelyList("OverHeat"));
		ResList.AddRange (ioo.resourceManager.GetRelyList ("TextRoller"));

		loadNames.Clear ();
		foreach(ResData data in ResList){
			if(!loadNames.Contains(data.name)){
				loadNames.Add (data.name);
			}
		}
		
		List<ResData> preLoadResList = _channel.PostCommand ("GetPreloadResourceList") as List<ResData>;
		// Extra resources from the channel are added only when their name is new, so nothing
		// already queued is loaded twice.
		foreach(ResData preloadData in preLoadResList){
			if(!loadNames.Contains(preloadData.name)){
				loadNames.Add (preloadData.name);
				ResList.Add(preloadData);
			}
		}
		StartLoading ();
		ioo.resourceManager.StartLoadMore(ResList,null,LoadingEnd);

		return null;
	}

	/// <summary>
	/// Unhooks the same four listeners that SetChannel added; SetChannel must have run first,
	/// because _channel is used without a null check.
	/// </summary>
	void OnDestroy()
	{
		_channel.RemoveDataListener("turnto_hall_notify",PreLoadHall);
		_channel.RemoveDataListener("turnto_battle_notify",PreLoadBattle);
		_channel.RemoveDataListener("set_preLoad_img",SetPreLoadImg);
		_channel.RemoveDataListener("main_open_end",TurnOtherNext);
	}

	//添加事件监听
	public void SetChannel(CommandChannel channel)
	{
		_channel = channel;
		_channel.AddDataListener("turnto_hall_notify",PreLoadHall);
		_channel.AddDataListener("turnto_battle_notify",PreLoadBattle);
		_channel.AddDataListener("set_preLoad_img",SetPreLoadImg);
		_channel.AddDataListener("main_open_end",TurnOtherNext);

	}

}
