/*
 * Builds and shows the achievement and daily-quest panel. Start reads task and quest definitions
 * plus the achievement business object through the channel, then InitPanel fills both grids, one
 * row per server entry that has a matching definition. The tab buttons only swap sprites and panel
 * visibility, so each list is built once. An alert sprite is shown whenever any achievement is in
 * the Completed state, and this check runs again on each "refresh_inachieve_mono" notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

/// <summary>
/// The owner must call SetChannel before Start runs, because Start uses channel straight away.
/// </summary>
public class AchieveMono : BaseMono {
	private CommandChannel channel;
	
	private AchievementBusinessObject _achievementObj;
	
	private GameObject achievegird;
	private GameObject dailycoursegird;
	
	private AchieveitemMono _achieveitemmono;
	private DailyitemMono _dailyitemmono;
	
	private List<TaskData> achilist = new List<TaskData>();
	private List<ProtoUserAchievement> protoachilist = new List<ProtoUserAchievement>(); 
	private List<ProtoQuestData> protoquestlist = new List<ProtoQuestData>();

	private Dictionary<int, TaskData> _taskDatas = new Dictionary<int, TaskData>();
	private Dictionary<int, QuestsData> _questDatas = new Dictionary<int, QuestsData>();
	
	
	private GameObject btn_close;
	
	
	private GameObject btn_achievetab;
	private GameObject btn_daytab;
	
	private GameObject achrequest;
	private GameObject dayrequest;
	
	
	private string tabpos = string.Empty;
	
	private GameObject spr_alertachieve;
	
	
	private DayquestMono _dayquestmono;
	
	

	private void Start() {
			
		// The two definition tables are keyed by id and searched by AddAchiToList and
		// AddQuestToList.
		_taskDatas = (Dictionary<int, TaskData>)channel.PostCommand("getSystemDataList", 71);
		_questDatas = (Dictionary<int, QuestsData>)channel.PostCommand("getSystemDataList", 51);
		
		_achievementObj = (AchievementBusinessObject)channel.PostCommand( "getBusiness", "achievement" );
		
		channel.AddDataListener("refresh_inachieve_mono", RefreshAchieveStatus);
		
		dayrequest = GetChild(self, "dayrequest");
		_dayquestmono = GetChild(dayrequest, "Daypros").AddComponent<DayquestMono>();
		_dayquestmono.SetChannel(channel);
		
		achrequest = GetChild(self, "achrequest");
		achievegird = GetChild(achrequest,"gird_achievegird");
		dailycoursegird = GetChild(dayrequest,"dailycoursegird");
		
		btn_close = GetChild( self, "btn_close" );
		btn_daytab = GetChild( self, "btn_daytab");
		btn_achievetab = GetChild( self, "btn_achievetab");
		
		spr_alertachieve = GetChild(self, "spr_alertachieve");
		
		
		
		InitPanel();
	}
	
	/// <summary>
	/// Both grids are filled here. TransDataToAchievement builds the achievement rows, then
	/// TurnToQuests builds the quest rows and leaves the daily panel visible, which matches the
	/// highlighted day tab.
	/// </summary>
	private void InitPanel(){
		
		UIEventListener.Get( btn_close ).onClick = ClosePanel;
		UIEventListener.Get(btn_daytab).onClick = OnClickQuest;
		UIEventListener.Get(btn_achievetab).onClick = OnClickAchieve;
		
		btn_daytab.GetComponent<UISprite>().spriteName = "common_tag_lighttab";
		btn_achievetab.GetComponent<UISprite>().spriteName = "common_tag_normaltab";
		
	
		RefreshAchieveStatus(null);	
		TransDataToAchievement();

		TurnToQuests();
	}

	/// <summary>
	/// Also runs as a channel data listener. The return value is not used by this class, so it
	/// returns null.
	/// </summary>
	public object RefreshAchieveStatus(object[] value)
	{
			spr_alertachieve.SetActive((bool)false);
			
			foreach(KeyValuePair<int, ProtoUserAchievement> val in _achievementObj.achievementList){
				if(val.Value.status == ProtoUserAchievementStatus.Completed) {
					spr_alertachieve.SetActive((bool)true);
					break;
				}
				
			}
			
			
		return null;
		
	}
	
	
	
	private void OnDestroy() 
    {
		channel.RemoveDataListener("refresh_inachieve_mono", RefreshAchieveStatus);
	  	
    }

	public void SetChannel(CommandChannel _channel){
		this.channel = _channel;
	}
	
	private void ClosePanel(GameObject go){
		
		channel.PostCommand( "moduleRemove", ModuleConst.MODULE_ACHIEVE );
		
	}
	
	
	/// <summary>
	/// The tabpos guard stops the rows being added a second time when this is called while it is
	/// already on "two".
	/// </summary>
	private void TurnToAchievement() {
		if(tabpos == "two")	
			return;
		tabpos = "two";
		
		TransDataToAchievement();
	}
	
	private void TransDataToAchievement()	{
		
		NGUITools.SetActive(dayrequest, false);
		NGUITools.SetActive(achrequest, true);
		
		protoachilist.Clear();
		// Member-card achievements 18001, 19001, 18002 and 19002 appear only when
		// Const.isShowMemberCard is set. When areaversion is 2, only the 18002/19002 pair is kept;
		// otherwise only 18001/19001. All other ids are always kept.
		foreach(var value in _achievementObj.achievementList.Values)		{
			if(value.achiId == 18001 || value.achiId == 19001 || value.achiId == 18002 || value.achiId == 19002)			{
				if (Const.isShowMemberCard) {
					if (SDKMono.areaversion == 2) {
						if(value.achiId == 18002 || value.achiId == 19002) {
						
							protoachilist.Add(value);
						}
					} else {
						if(value.achiId == 18001 || value.achiId == 19001) {
						
							protoachilist.Add(value);
						}
					}
				}
				
				
			}else{
				protoachilist.Add(value);
			}
		}
		
		// Sort key = ((status+1) << 8) + 1 for member-card ids, or 0 + 1 in place of the status
		// part when the status is RewardGetted. For example, a status of value 1 gives 512, or 513
		// for a card id, so already-claimed entries sink to the end. Within one status, card
		// entries come first.
		var _protoachilist = protoachilist.OrderByDescending(p => ((int)(p.status == ProtoUserAchievementStatus.RewardGetted ? 0 : p.status + 1) << 8) +(p.achiId == 18001 || p.achiId == 19001 || 
		                                                                                                                               p.achiId == 18002 || p.achiId == 19002 ?1:0)).ToList();
		foreach(var protoachidata in _protoachilist)
			AddAchiToList(protoachidata);	
	}
	
	
	/// <summary>
	/// Scans every task definition, so a server entry with no matching id adds no row. The fields
	/// are set before the new component's Start runs, and that Start reads them.
	/// </summary>
	private void AddAchiToList(ProtoUserAchievement protoachidata) {
			
		foreach(var achtaskdata in _taskDatas.Values) {
			if(protoachidata.achiId==achtaskdata.id){
				GameObject go_achieveitem = AddChild( achievegird,"AchieveItem");
				_achieveitemmono = go_achieveitem.AddComponent<AchieveitemMono>();
				_achieveitemmono.SetChannel(channel);
				
				_achieveitemmono._achievedata = achtaskdata;
				_achieveitemmono._achievestates = protoachidata.status;
				_achieveitemmono._ratenum = protoachidata.count;
				_achieveitemmono._achievementtype = protoachidata.typeId;	
				
			}
		}

		achievegird.GetComponent<UIGrid>().Reposition();	
	}
	
	/// <summary>
	/// Notifies "refresh_questbar" before building rows. The tabpos guard means repeated calls add
	/// no duplicate rows.
	/// </summary>
	private void TurnToQuests()	{		
		if(tabpos == "one")	
			return;		
		tabpos = "one";	
		channel.Notify("refresh_questbar" );
		TransDataToDayitem();
		
	}
	
	public void TransDataToDayitem(){
		NGUITools.SetActive(dayrequest, true);
		NGUITools.SetActive(achrequest, false);	
			
		protoquestlist.Clear();
		protoquestlist = _achievementObj.questList;
		protoquestlist.Sort(SortQuest);
		
		for(int i = 0, child = protoquestlist.Count; i < child; i++){
		var protoquestdata = protoquestlist[i];		
			AddQuestToList(protoquestdata);	
		}
		
	}
	
	
	private void AddQuestToList(ProtoQuestData protoquestdata) {
		
		foreach(var questsdata in _questDatas.Values) {
			if(protoquestdata.Id == questsdata.id){
				GameObject go_dailyitem = AddChild( dailycoursegird ,"Dailyitem");
				_dailyitemmono = go_dailyitem.AddComponent<DailyitemMono>();
				_dailyitemmono.SetChannel(channel);
				
				_dailyitemmono._questsdata = questsdata;
				_dailyitemmono._questcomplete = protoquestdata.IsFinished;
				_dailyitemmono._questnum = protoquestdata.Count;		
			}
		}
			dailycoursegird.GetComponent<UIGrid>().Reposition();		
	}
		
		
	/// <summary>
	/// Comparer that orders unfinished quests before finished ones and treats two quests with the
	/// same state as equal.
	/// </summary>
	private int SortQuest(RalriBex.ArmorGirl.Protocol.ProtoQuestData data1, RalriBex.ArmorGirl.Protocol.ProtoQuestData data2) {
		if(data1.IsFinished == data2.IsFinished)
			return 0;
		if(data1.IsFinished)
			return 1;		//go back
		return -1;		//front end
	}
	
	/// <summary>
	/// Visibility only. Rows already built remain and are not rebuilt.
	/// </summary>
	private void OnClickQuest(GameObject go){
		btn_daytab.GetComponent<UISprite>().spriteName = "common_tag_lighttab";
		btn_achievetab.GetComponent<UISprite>().spriteName = "common_tag_normaltab";
		
		NGUITools.SetActive(dayrequest, true);
		NGUITools.SetActive(achrequest, false);
	}
	
	private void OnClickAchieve(GameObject go){
		btn_daytab.GetComponent<UISprite>().spriteName = "common_tag_normaltab";
		btn_achievetab.GetComponent<UISprite>().spriteName = "common_tag_lighttab";
		
		NGUITools.SetActive(dayrequest, false);
		NGUITools.SetActive(achrequest, true);
	}
}
