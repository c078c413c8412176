/*
 * Shows one quest as a row in a list: Start looks up its child widgets, fetches the achievement
 * business object through the channel, subscribes to "refresh_quest_items" and then fills the row.
 * SetChannel and the public quest fields (_questsdata, _questnum, _questcomplete) must be set
 * before Unity calls Start, because Start and StartInit read them. When a refresh arrives,
 * RefreshQuestData copies this quest's progress from the business object's questList and redraws
 * the row. Clicking the go button closes the achievement module and opens the module named by the
 * quest's goTo value.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;

public class DailyitemMono : BaseMono {
	/// <summary>
	/// Assigned only by SetChannel; Start, GoChangeModel and OnDestroy all dereference it.
	/// </summary>
	CommandChannel channel;

	GameObject btn_sub;
	UISprite btn_sub_img;
	UITexture tex_courseicon;
	UILabel lbl_dailyname;
	UILabel lbl_dailydes;
	UILabel lbl_course;
	UILabel lbl_complete;

	AchievementBusinessObject _achievement;
	/// <summary>
	/// RefreshQuestData finds this quest's progress by matching its id.
	/// </summary>
	public QuestsData _questsdata;
    public bool _questcomplete;
    public int _questnum;
    List<RalriBex.ArmorGirl.Protocol.ProtoQuestData> refreshprotoquestlist = new List<RalriBex.ArmorGirl.Protocol.ProtoQuestData>();
    UILabel lbl_devote;

    static Dictionary<string, int> ml;



	void Start(){
		// Fetched once here; RefreshQuestData reads questList from it on every refresh.
		_achievement = (AchievementBusinessObject) channel.PostCommand("getBusiness", "achievement");
		// Paired with the removal in OnDestroy, so a destroyed row stops receiving refreshes.
		channel.AddDataListener("refresh_quest_items", RefreshQuestData);
		btn_sub = GetChild(self, "btn_sub");
		btn_sub_img = GetChildComponent<UISprite>(self, "btn_sub");
		tex_courseicon = GetChildComponent<UITexture>(self, "tex_courseicon");
		lbl_dailyname = GetChildComponent<UILabel>(self, "lbl_dailyname");
		lbl_dailydes = GetChildComponent<UILabel>(self, "lbl_dailydes");
		lbl_course = GetChildComponent<UILabel>(self, "lbl_course");
		lbl_complete = GetChildComponent<UILabel>(self, "lbl_complete");
	    lbl_devote = GetChildComponent<UILabel>(self, "lbl_devote");
		StartInit();
	}

	/// <summary>
	/// Also called on every refresh, so all widget state is rewritten each time.
	/// </summary>
	public void StartInit(){

		channel.PostCommand("setUITexture", tex_courseicon, _questsdata.icon);
		// Example: name "Win", count 3, condition 5 gives "Win(3/5)".
		lbl_dailyname.text = _questsdata.questName + "(" + _questnum + "/" + _questsdata.questCond + ")";
		lbl_dailydes.text = _questsdata.questDesc;
		lbl_course.text = _questsdata.score.ToString();
	    lbl_devote.text = _questsdata.guildaward.ToString();
		// A finished quest hides the button; an unfinished one shows it with the go sprite and a
		// localized label.
		if(_questcomplete){
			NGUITools.SetActive(btn_sub_img.gameObject, false);
		}
		else{
			NGUITools.SetActive(btn_sub_img.gameObject, true);
			btn_sub_img.spriteName = "common_btn_go1";
			lbl_complete.text = GameTools.ToLanguage("前往");
			// Assignment replaces any earlier handler, so repeated StartInit calls leave a single
			// click handler.
			UIEventListener.Get(btn_sub).onClick = GoChangeModel;
	
		}
	}
	void GoChangeModel(GameObject go){
		string _str = _questsdata.goTo;
		// Runs before the switch, so every branch, including default, leaves the achievement
		// module.
		channel.PostCommand("moduleRemove", ModuleConst.MODULE_ACHIEVE);
		switch (_str)
        {
		case "strike":
			channel.Notify("changeModule", ModuleConst.MODULE_STRIKE);
			break;
		case "home":
			channel.Notify("changeModule", ModuleConst.MODULE_HOME);
			break;
		case "girl":
			channel.Notify("changeModule", ModuleConst.MODULE_MAINGIRLS);
			break;
		case "warehouse":
			channel.Notify("changeModule", ModuleConst.MODULE_WAREHOUSE);
			break;
		case "dev":
			channel.Notify("changeModule", ModuleConst.MODULE_DEVELOP);
			break;
		// These two branches add an overlay module through moduleAdd instead of sending the
		// changeModule notification.
		case "makemoney":
			channel.PostCommand("moduleAdd", ModuleConst.MODULE_BUY_COIN);
			channel.PostCommand("moduleRemove", ModuleConst.MODULE_ACHIEVE);
			break;
		case "energy":
			channel.PostCommand("moduleAdd", ModuleConst.MODULE_ENERGY);
            channel.PostCommand("moduleRemove", ModuleConst.MODULE_ACHIEVE);
			break;
		// An unknown goTo value, or null, falls through to the home module.
		default:
			channel.Notify("changeModule", ModuleConst.MODULE_HOME);
			break;
		}
	}

	public void SetChannel(CommandChannel _channel){
		channel = _channel;
	}

    /// <summary>
    /// The arguments are ignored. There is no break, so every entry with a matching id triggers its
    /// own redraw.
    /// </summary>
    public object RefreshQuestData(object[] value)
    {
        foreach (ProtoQuestData item in _achievement.questList)
        {
            if (item.Id == _questsdata.id)
            {
                _questcomplete = item.IsFinished;
                _questnum = item.Count;      
                StartInit();
            }
        }


        return null;
    }

    void OnDestroy()
    {
        channel.RemoveDataListener("refresh_quest_items", RefreshQuestData);
    }

}
