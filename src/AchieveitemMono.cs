/*
 * Displays one achievement row: its icon, name, description, progress and reward, plus a button
 * whose action depends on the row's state. The parent sets the task definition, status, count and
 * type id before Start. Start then finds the child widgets and calls DoInit, which parses the
 * award and hands off to DataTransFinish for rendering. On each "refresh_achieve_items"
 * notification, the row looks up the achievement entries again and can rebind itself to a
 * different definition.
 */
using System;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;

public class AchieveitemMono : BaseMono {
	private CommandChannel channel;
	
	public TaskData _achievedata;
	
	private GameUserBusinessObject _gameUserBusinessObject;
	
	public ProtoUserAchievementStatus _achievestates;
	public int _ratenum;
	
	public int _achievementtype;
	
	private List<ProtoUserAchievement> refreshachilist = new List<ProtoUserAchievement>(); 
	
	private GameObject btn_get;
	
	private UISprite btn_img;
	private UITexture tex_achicon;
	private UITexture tex_awardicon;
	
	private UILabel lbl_achname;
	private UILabel lbl_achdes;
	private UILabel lbl_ratelab;
	private UILabel lbl_statelab;
	private UILabel lbl_awardnum;
	
	/// <summary>
	/// Award string split on commas. Index 0 is an item key and index 1 is a count.
	/// </summary>
	private string[] _rewardsitem;
	
	private string _truerewardname;
	private int _truerewardnum;
	
	private AchievementBusinessObject _achievement;
	
	private Dictionary<int, TaskData> _itemtaskDatas = new Dictionary<int, TaskData>();

	
	private void Start() {
		
		_gameUserBusinessObject = channel.PostCommand( "getBusiness", "user" ) as GameUserBusinessObject;	
		
		_achievement = (AchievementBusinessObject)channel.PostCommand( "getBusiness", "achievement" );
		
		_itemtaskDatas = (Dictionary<int, TaskData>)channel.PostCommand( "getSystemDataList", 71 );
		
		channel.AddDataListener("refresh_achieve_items", RefreshAchiData);
		
		btn_get = GetChild(self, "btn_state");
		btn_img = this.GetChildComponent<UISprite>(self, "btn_state");
		tex_achicon = this.GetChildComponent<UITexture>(self, "tex_achicon");
		tex_awardicon = this.GetChildComponent<UITexture>(self, "tex_awardicon");
		
		lbl_achname = this.GetChildComponent<UILabel>(self,"lbl_achname");
		lbl_achdes = this.GetChildComponent<UILabel>(self,"lbl_achdes");
		lbl_ratelab = this.GetChildComponent<UILabel>(self,"lbl_ratelab");
		lbl_statelab = this.GetChildComponent<UILabel>(self,"lbl_statelab");
		lbl_awardnum = this.GetChildComponent<UILabel>(self,"lbl_awardnum");
		
		DoInit();
	}
	
	/// <summary>
	/// The award needs at least two comma-separated parts, and the second must be an integer.
	/// Otherwise the indexing or Convert.ToInt32 throws. Index 0 is looked up in system data table
	/// 30 to get the reward icon.
	/// </summary>
	public void DoInit(){

		_rewardsitem = _achievedata.award.Split(',');
		
		_truerewardname = ((ItemData)channel.PostCommand("getSystemData", 30, _rewardsitem[0])).icon;
		_truerewardnum = System.Convert.ToInt32(_rewardsitem[1]);
		
		
		DataTransFinish();
	}
	
	private void DataTransFinish(){
		channel.PostCommand("setUITexture", tex_achicon, _achievedata.icon);
		channel.PostCommand("setUITexture", tex_awardicon, _truerewardname);
		
		lbl_achname.text = _achievedata.taskName;
		lbl_achdes.text = _achievedata.taskDescription;
		lbl_statelab.text = string.Empty;
		
		btn_img.spriteName = "common_btn_get1";
		
		lbl_awardnum.text = _truerewardnum.ToString();
		// Progress is shown as count/target, for example "3/10".
		lbl_ratelab.text = _ratenum + "/" +  _achievedata.complete;

		// Member-card rows have three states: claim when Completed, buy (opens recharge) when
		// Uncompleted, otherwise already claimed. Other rows have claim when Completed, reached
		// when RewardGetted, otherwise not reached. Each branch assigns onClick, which replaces
		// any handler set by an earlier DoInit.
		if(_achievedata.id == 18001 || _achievedata.id == 19001 || _achievedata.id == 18002 || _achievedata.id == 19002){
			
			if(_achievestates == ProtoUserAchievementStatus.Completed){
				lbl_statelab.text = GameTools.ToLanguage("领取");
				btn_img.spriteName = "common_btn_get2";
				UIEventListener.Get( btn_get ).onClick = AchieveComplete;
			}else{
				
				if(_achievestates == ProtoUserAchievementStatus.Uncompleted){
					lbl_statelab.text = GameTools.ToLanguage("购买");
					btn_img.spriteName = "common_btn_get1";
					UIEventListener.Get( btn_get ).onClick = GoToCharge;
				}else{
					lbl_statelab.text = GameTools.ToLanguage("已领取");
					btn_img.spriteName = "common_btn_get1";
					UIEventListener.Get (btn_get).onClick = null;
				}
			}
			
		}else{	
			
			if(_achievestates == ProtoUserAchievementStatus.Completed){
				lbl_statelab.text = GameTools.ToLanguage("领取");
				btn_img.spriteName = "common_btn_get2";
				UIEventListener.Get( btn_get ).onClick = AchieveComplete;
			}else{
				
				if(_achievestates == ProtoUserAchievementStatus.RewardGetted){
					lbl_statelab.text = GameTools.ToLanguage("已达成");
					btn_img.spriteName = "common_btn_go0";
					UIEventListener.Get (btn_get).onClick = null;
					
					
				}else{
					lbl_statelab.text = GameTools.ToLanguage("未达成");
					btn_img.spriteName = "common_btn_get1";
					UIEventListener.Get (btn_get).onClick = null;
					
				}
				
			}
		}
	}
	
	/// <summary>
	/// Sends the award request keyed by type id, then immediately shows a floating message built
	/// from the award definition, not from any reply.
	/// </summary>
	private void AchieveComplete(GameObject go){
		
		channel.Net.HTTP_GET_ACHIEVEMENTAWARD(_achievementtype);
		
		string[] __rewards = _achievedata.award.Split(',');	
		string __itemname = ((ItemData)channel.PostCommand("getSystemData", 30, __rewards[0])).name;
	
		FloatPanelManager.Instance.Show(GameTools.ToLanguage("获得") + __rewards[1] +  GameTools.ToLanguage("个")+ __itemname );
					
		

	}
	
	/// <summary>
	/// Closes this achievement module before opening the recharge module.
	/// </summary>
	private void GoToCharge(GameObject go){
			
		channel.PostCommand( "moduleRemove", ModuleConst.MODULE_ACHIEVE );
		channel.PostCommand( "moduleAdd", ModuleConst.MODULE_RECHARGE);
		
	}
	
	public void SetChannel(CommandChannel _channel){
		this.channel = _channel;
	}
	
	/// <summary>
	/// Matches entries whose typeId equals the current definition's condition, then finds the
	/// definition whose id is that entry's achiId. Each match overwrites the row's data and redraws
	/// it, so the last match wins.
	/// </summary>
	public object RefreshAchiData(object[] value){
		
		foreach(var achievestatus in _achievement.achievementList.Values){
			if(achievestatus.typeId == _achievedata.condition){
				
					foreach(var achdata in _itemtaskDatas.Values){
						if(achievestatus.achiId == achdata.id){
							_achievedata = achdata;
							_achievestates = achievestatus.status;
							_ratenum = achievestatus.count;
							_achievementtype = achievestatus.typeId;
							
							DoInit ();
							
						}
					}
				
			}
		}
			
		return null;
	}
	
	private void OnDestroy() 
    {
		channel.RemoveDataListener("refresh_achieve_items", RefreshAchiData);
	  	
    }
	
}
