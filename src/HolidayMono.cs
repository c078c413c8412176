/*
 * Shows the seven-day reward list. Start fetches the user business object, listens for
 * "get_holi_reward" and builds the grid. RestoreHolidayDatas copies the reward table into userholi
 * and sets currentindex. InitHoli then rebuilds holigrid with one HolidayItem per day, holding its
 * reward icons and a status sprite, and enables the claim button only for the current day while
 * claims remain. A claim sends the day number to the server, and the "get_holi_reward" reply
 * announces the claimed items and rebuilds the grid. SetChannel must run before Start.
 */
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

public class HolidayMono : BaseMono
{
	private CommandChannel channel;

	private GameObject holigrid;
	private GameObject btn_closeholi;
	private GameUserBusinessObject gameuser;

	private UITexture tex_holititle;

	/// <summary>
	/// The day that can be claimed now, or the last claimed day when no claims remain.
	/// </summary>
	private int currentindex = 0;
	/// <summary>
	/// Maps day number to reward entry; RestoreHolidayDatas refills it before each rebuild.
	/// </summary>
	private Dictionary<int,SevendayawardData> userholi = new Dictionary<int, SevendayawardData>();
	void Start ()
	{
		holigrid = GetChild (self, "holigrid");
		btn_closeholi = GetChild (self, "btn_closeholi");
		tex_holititle = this.GetSelfChildComponent<UITexture> ("tex_holititle");
		UIEventListener.Get (btn_closeholi).onClick 	= CloseHoli;

		gameuser = (GameUserBusinessObject)channel.PostCommand ( "getBusiness", "user" );
		channel.AddDataListener ("get_holi_reward", RefreshHoli);
		SetUITexture (tex_holititle , GameState.Geti18nName ("lbl_tex_beginseven") , 0f);
		InitHoli ();
	}

	private void InitHoli()
	{
		//先清空
		ClearTable();
		//恢复数据
		RestoreHolidayDatas();
		
		//生成节日签到数据
		foreach (KeyValuePair<int  , SevendayawardData> item in userholi) {
			GameObject panel = AddChild (holigrid , "HolidayItem");
			GameObject awardItem = GetChild (panel, "awardgrid");
			GameObject btnget = GetChild (panel, "btn_getlogaward");
			// The button carries its day number for GetHoliReward.
			GetUIData (btnget).data = item.Key;
			UISprite sprStatus = this.GetChildComponent<UISprite> (panel, "spr_logstatus");
			UILabel lblLogdays = this.GetChildComponent<UILabel> (panel, "lbl_logindays");
			// Replaces $ in the localized template with the day number.
			lblLogdays.text = string.Concat( GameTools.ToLanguage("登陆第$天").Replace ("$", item.Key.ToString()));
			// itemID is a ';'-separated list of "id,num" pairs, e.g. "3001,1;3002,5" gives two
			// goods items.
			string[] itemSplit = item.Value.itemID.Split (';');//物品
			for (int j = 0; j < itemSplit.Length; j++) {
				int itemid = System.Convert.ToInt32 (itemSplit [j].Split (',') [0]);
				int itemnum = System.Convert.ToInt32 (itemSplit [j].Split (',') [1]);
				GameObject goodItem = AddChild (awardItem,"goodsItem");
				ShowRewardItem (goodItem, itemid, itemnum);
			}
			awardItem.GetComponent<UIGrid> ().Reposition ();
			// Status per day, with sum = sevenDayAwardGetedDays + sevenDaySurplusGetDays. Days
			// below currentindex get reward_3, days above sum get reward_2, and days between
			// currentindex and sum get reward_1. The final branch is reached only for day ==
			// currentindex. E.g. 2 claimed days and 1 left give currentindex 3: days 1–2 get
			// reward_3, day 3 is claimable, and day 4 and up get reward_2.
			if (item.Key < currentindex) {
				sprStatus.spriteName = "tex_holiday_reward_3";
				btnget.SetActive (false);
				UIEventListener.Get (btnget).onClick 	= null;
			} else if( item.Key > (gameuser.gameUserProto.sevenDaySurplusGetDays + gameuser.gameUserProto.sevenDayAwardGetedDays)){
				sprStatus.spriteName = "tex_holiday_reward_2";
				btnget.SetActive (false);
				UIEventListener.Get (btnget).onClick 	= null;
			} else if( item.Key > currentindex && item.Key <= ( gameuser.gameUserProto.sevenDaySurplusGetDays + gameuser.gameUserProto.sevenDayAwardGetedDays)) {
				sprStatus.spriteName = "tex_holiday_reward_1";
				btnget.SetActive (false);
				UIEventListener.Get (btnget).onClick 	= null;
			} else {
				// With no claims left, the current day is the last claimed one and is shown like
				// the earlier days.
				if (gameuser.gameUserProto.sevenDaySurplusGetDays > 0) {
					sprStatus.spriteName = "tex_holiday_reward_1";
					btnget.SetActive (true);
					UIEventListener.Get (btnget).onClick 	= GetHoliReward;
				} else {
					sprStatus.spriteName = "tex_holiday_reward_3";
					btnget.SetActive (false);
					UIEventListener.Get (btnget).onClick 	= null;
				}
			}
		}
		holigrid.GetComponent<UIGrid> ().Reposition ();
	}

	private void RestoreHolidayDatas()
	{
		//大于当前领奖下标的都显示
		userholi.Clear();
		// Table 63 maps each day number to its reward entry.
		Dictionary<int, SevendayawardData> holidata = (Dictionary<int, SevendayawardData>)channel.PostCommand ("getSystemDataList", 63);
		// With claims left, the next day is current and must exist in the table; otherwise the
		// last claimed day is current. E.g. 2 claimed days give 3 or 2.
		if (gameuser.gameUserProto.sevenDaySurplusGetDays > 0) {
			currentindex = gameuser.gameUserProto.sevenDayAwardGetedDays + 1;
			userholi[currentindex] = holidata [currentindex];
		} else {
			currentindex = gameuser.gameUserProto.sevenDayAwardGetedDays;
		}

		// Together with the explicit entry above, the two loops copy every day of the table: later
		// days here, earlier days (and the current one when no claims remain) below.
		foreach (KeyValuePair<int ,  SevendayawardData> data in holidata) {
			if (data.Key > currentindex) {
				userholi[data.Key] = data.Value;
			}
		}

		//将现有可领取节日内容显示存下
		foreach (KeyValuePair<int ,  SevendayawardData> item in holidata) {
			if (gameuser.gameUserProto.sevenDaySurplusGetDays > 0) {
				if (item.Key < currentindex) {
					userholi[item.Key] = item.Value;
				} 
			} else {
				if (item.Key <= currentindex) {
					userholi[item.Key] = item.Value;
				}
			}
		}
	}

	private void ShowRewardItem(GameObject goodItem, int id, int num)
	{
		int constType = Util.GetExcelType (id);
		string icon = string.Empty;
		int starLevel = 0;
		int additionLevel = 0;
		switch (constType ) {
		case 74:
			WeaponData data74 = channel.PostCommand ( "getSystemData" , 74 , id ) as WeaponData;
			icon = data74.thumbIconID;
			starLevel = data74.starLevel;
			additionLevel = data74.additionLevel;
			break;
		case 47:
			OutfitData data47 = channel.PostCommand ( "getSystemData" , 47 , id ) as OutfitData;
			icon = data47.thumbIconID;
			starLevel = data47.starLevel;
			additionLevel = data47.additionLevel;
			break;
		case 1:
			AddonsData data1 = channel.PostCommand ( "getSystemData" , 1 , id ) as AddonsData;
			icon = data1.thumbIconID;
			starLevel = data1.starLevel;
			additionLevel = data1.additionLevel;
			break;
		case 30:
			ItemData data30 = channel.PostCommand ( "getSystemData" , 30 , id ) as ItemData;
			icon = data30.icon;
			starLevel = data30.starLevel;
			break;
		case 45:
			NewslotData data45 = channel.PostCommand ( "getSystemData" , 45 , id ) as NewslotData;
			icon = data45.icon;
			starLevel = data45.starLevel;
			break;
		default:
			break;
		}
		if (icon != string.Empty) {
			InitGoodsItem (goodItem, icon, starLevel, num, constType, additionLevel);
			GameObject imgGoods = GetChild ( goodItem , "img_goods" );
			GetUIData (imgGoods).data = id;
			UIEventListener.Get (imgGoods).onClick = ShowTips;
		} else {
			NGUITools.Destroy (goodItem);
		}
	}

	private void GetHoliReward( GameObject btn )
	{
		channel.Net.HTTP_GET_SEVENDAYAWARD ( (int)(GetUIData(btn).data) );
	}

	private object RefreshHoli(object[] value)
	{
		// Uses the entry keyed by the current sevenDayAwardGetedDays and announces each of its
		// items; type 45 and unknown types get no message.
		string[] itemSplit = userholi[gameuser.gameUserProto.sevenDayAwardGetedDays].itemID.Split (';');//物品
		for (int j = 0; j < itemSplit.Length; j++) {
			int itemid = System.Convert.ToInt32 (itemSplit [j].Split (',') [0]);
			int itemnum = System.Convert.ToInt32 (itemSplit [j].Split (',') [1]);
			int constType = Util.GetExcelType (itemid);
			switch (constType ) {
			case 30:
				FloatPanelManager.Instance.Show (GameTools.ToLanguage ("获得") + itemnum + GameTools.ToLanguage ("个") + ((ItemData)channel.PostCommand ( "getSystemData" , 30 , itemid )).name);
				break;
			case 74:
				FloatPanelManager.Instance.Show (GameTools.ToLanguage ("获得") + itemnum + GameTools.ToLanguage ("个") + ((WeaponData)channel.PostCommand ( "getSystemData" , 74 , itemid )).name);
				break;
			case 1:
				FloatPanelManager.Instance.Show (GameTools.ToLanguage ("获得") + itemnum + GameTools.ToLanguage ("个") + ((AddonsData)channel.PostCommand ( "getSystemData" , 1 , itemid )).name);
				break;
			case 47:
				FloatPanelManager.Instance.Show (GameTools.ToLanguage ("获得") + itemnum + GameTools.ToLanguage ("个") + ((OutfitData)channel.PostCommand ( "getSystemData" , 47 , itemid )).name);
				break;
			default:
				break;
			}
		}
		// Rebuilds the whole grid so the statuses and buttons follow the new user data.
		InitHoli ();
		return null;
	}

	private void ShowTips( GameObject go )
	{
		SoundManager.PlaySound (4132 , null , 1f );
		ItemViewer.Channel.PostCommand ("ShowItemTip", (int)GetUIData (go).data, false);
	}

	private void ClearTable()
	{
		// Destroys the first child until none are left; the loop relies on each destroy lowering
		// childCount.
		while (holigrid.transform.childCount > 0) {
			NGUITools.Destroy (holigrid.transform.GetChild (0));
		}
	}

	private void CloseHoli( GameObject go )
	{
		NGUITools.Destroy (gameObject);
		channel.Notify ("mail_notify");
	}

	private void OnDestroy()
	{
		// Unregisters RefreshHoli so a late reply does not reach this destroyed panel.
		channel.RemoveDataListener ("get_holi_reward" , RefreshHoli);
	}

	public void SetChannel(CommandChannel _channel)
	{
		channel = _channel;
	}
}
