/*
 * Runs a fortune wheel panel. Start resolves the child widgets and wires the buttons and two
 * channel data listeners. It then fills the wheel slots, the remaining-time label, the prices and
 * a rotating winner ticker from the viewItem business object. The roll buttons only send a network
 * request; the spin starts when "get_fortunewheel" data arrives, stepping a lit marker around the
 * twelve lights of lightwidgt on timers and then opening a TreasurePanel. The ticker reschedules
 * itself until the panel closes or is destroyed. SetChannel must run before Start, which uses the
 * channel at once.
 */
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;
using System;
using System.Text;

public class FortuneMono : BaseMono
{
	private CommandChannel channel;

	private GameObject wheelwidgt;
	private GameObject lightwidgt;
	private GameObject btn_wheelclose;
	private GameObject btn_rollone;
	private GameObject btn_rollten;
	private UILabel lbl_luckylab;
	private UILabel lbl_wheelendtime;
	/// <summary>
	/// Index of the lit child of lightwidgt, kept in 0..11; it persists between spins, so the next
	/// spin starts where the last one stopped.
	/// </summary>
	private int awardindex = 0;
	/// <summary>
	/// Position in lucklist of the next winner line the ticker shows; it wraps back to 0.
	/// </summary>
	private int nowdex = 0;

	/// <summary>
	/// Spin counters: faketimes counts the 36 fast steps, truetimes is the extra distance to the
	/// target light, and excutetimes counts slow steps, each waiting longer than the one before.
	/// </summary>
	private int faketimes = 0;
	private int truetimes = 0;
	private int excutetimes = 0;
	/// <summary>
	/// Delay in seconds, drawn between 3 and 5, before the ticker shows its next line.
	/// </summary>
	private float randomchangetime = 0f;

	private GameObject btn_costicon1;
	private GameObject btn_costicon2;
	private GameObject costtip;
	private GameObject btn_hidetip;

	private GameObject RollMask;

	private UILabel lbl_tenprice;
	private UILabel lbl_oneprice;

	private ViewItemBusinessObject viewItemBusiness;
	void Start () 
	{
		wheelwidgt = GetChild ( self , "wheelwidgt");
		lightwidgt = GetChild ( self , "lightwidgt");
		btn_wheelclose = GetChild ( self , "btn_wheelclose");
		btn_rollone = GetChild ( self , "btn_rollone");
		btn_rollten = GetChild ( self , "btn_rollten");
		lbl_luckylab = this.GetChildComponent<UILabel> (self, "lbl_luckylab");
		lbl_wheelendtime = this.GetChildComponent<UILabel> (self, "lbl_wheelendtime");

		costtip = GetChild (self, "costtip");
		btn_costicon1 = GetChild (self, "btn_costicon1");
		btn_costicon2 = GetChild (self, "btn_costicon2");
		btn_hidetip = GetChild (self, "btn_hidetip");
		RollMask = GetChild (self, "RollMask");

		lbl_tenprice = this.GetChildComponent<UILabel> (self, "lbl_tenprice");
		lbl_oneprice = this.GetChildComponent<UILabel> (self, "lbl_oneprice");
		// DisplayTip shows the cost tip and PlayRollAnim shows the roll mask; both start hidden
		// here.
		costtip.SetActive (false);
		RollMask.SetActive (false);

		// Both listeners hold methods of this component and are removed again in OnDestroy.
		channel.AddDataListener ("get_fortunewheel", PlayRollAnim);
		channel.AddDataListener ("replay_luckylist", PlayLuckyList);

		UIEventListener.Get (btn_rollone).onClick 		= this.RollOneTime;
		UIEventListener.Get (btn_rollten).onClick 		= this.RollTenTime;
		UIEventListener.Get (btn_wheelclose).onClick 	= this.CloseFWheelPanel;
		UIEventListener.Get (btn_costicon1).onClick 	= this.DisplayTip;
		UIEventListener.Get (btn_costicon2).onClick 	= this.DisplayTip;
		UIEventListener.Get (btn_hidetip).onClick 		= this.CloseTip;

		// viewItemBusiness must be fetched before the three setup calls below, all of which read
		// it.
		viewItemBusiness = channel.PostCommand ("getBusiness", "viewItem") as ViewItemBusinessObject;
		SetWFTime ();
		SetAwardData ();
		// Called directly with null so the first ticker line and the prices appear without waiting
		// for server data.
		PlayLuckyList (null);
	}

	private void SetWFTime()
	{
		// fwtime is read as a tick count and only whole days and hours are shown, e.g. 2 days 5
		// hours 40 minutes shows 2 and 5; zero or a negative value shows the closed text instead.
		TimeSpan timespan = TimeSpan.FromTicks (viewItemBusiness.fwtime);
		if (viewItemBusiness.fwtime > 0) {
			string strtime = string.Format (GameTools.ToLanguage ("活动剩余") + "[ffee9c]{0}" + GameTools.ToLanguage ("天") + "{1}" + GameTools.ToLanguage ("小时") + "[-]", timespan.Days, timespan.Hours);
			lbl_wheelendtime.text = strtime;
		} else {
			lbl_wheelendtime.text = GameTools.ToLanguage ("活动已关闭");
		}
	}

	private void SetAwardData()
	{
		// Entry i feeds child i of wheelwidgt. Only the part before the first ';' is used, and it
		// must be "id,num", e.g. "5001,3;..." gives id 5001 and count 3.
		for (int i = viewItemBusiness.fortunelist.Count - 1; i >= 0; i--) {
			string strdata = viewItemBusiness.fortunelist [i].Split (';') [0];
			int id = int.Parse (strdata.Split (',') [0]);
			int num = int.Parse (strdata.Split (',') [1]);
			ShowRewardItem (wheelwidgt.transform.GetChild (i).gameObject, id, num);
		}
	}

	private object PlayLuckyList(object[] value)
	{
		ShowLuckyLabel ();
		RefreshPrice ();
		return null;
	}

	private void RefreshPrice()
	{
		// Prices are looked up by 10 and 1, the same counts the roll buttons send; with no price
		// data the labels keep their current text.
		if (viewItemBusiness.wheelprice.Count > 0) {
			lbl_tenprice.text = viewItemBusiness.wheelprice [10].ToString ();
			lbl_oneprice.text = viewItemBusiness.wheelprice [1].ToString ();
		}
	}

	private void ShowLuckyLabel()
	{
		randomchangetime = UnityEngine.Random.Range (3f, 5f);
		if (viewItemBusiness.lucklist.Count > 0) {
			// The label restarts 40 units below its rest position and is tweened up to y 0 in half
			// a second, so each new line slides in.
			lbl_luckylab.transform.localPosition = new Vector3 (0f, -40f);
			int lencount = viewItemBusiness.lucklist.Count;
			// Resets nowdex if the list has shrunk since the last call.
			if (nowdex >= lencount) {
				nowdex = 0;
			}
			// Each lucklist entry is read as [nick, award id, count].
			string nick = viewItemBusiness.lucklist [nowdex] [0];
			int awardid = int.Parse (viewItemBusiness.lucklist [nowdex] [1]);
			string awardnum = "[" + viewItemBusiness.lucklist [nowdex] [2] + "]";
			string awardname = string.Empty;
			int constType = Util.GetExcelType (awardid);
			// Unknown types leave awardname empty, so #3 is replaced with nothing.
			switch (constType) {
			case 74:
				WeaponData data74 = channel.PostCommand ("getSystemData", 74, awardid) as WeaponData;
				awardname = data74.name;
				break;
			case 47:
				OutfitData data47 = channel.PostCommand ( "getSystemData" , 47 , awardid ) as OutfitData;
				awardname = data47.name;
				break;
			case 1:
				AddonsData data1 = channel.PostCommand ( "getSystemData" , 1 , awardid ) as AddonsData;
				awardname = data1.name;
				break;
			case 30:
				ItemData data30 = channel.PostCommand ( "getSystemData" , 30 , awardid ) as ItemData;
				awardname = data30.name;
				break;
			case 45:
				NewslotData data45 = channel.PostCommand ( "getSystemData" , 45 , awardid ) as NewslotData;
				awardname = data45.name;
				break;

			default:
				break;

			}
			// Template 30067 of data table 20 holds the placeholders #1, #2 and #3 for the nick,
			// the bracketed count and the award name.
			ErrorcodeData dataEr = ioo.fileDataManager.GetSystemData (20, 30067) as ErrorcodeData;
			StringBuilder constContent = new StringBuilder (dataEr.content);
			constContent.Replace ("#2", awardnum);
			constContent.Replace ("#3", awardname);
			constContent.Replace ("#1", nick);
			lbl_luckylab.text = constContent.ToString ();
			iTween.MoveTo (lbl_luckylab.gameObject, iTween.Hash ("islocal", true, "y", 0, "time", 0.5f));
			// Advance and wrap, e.g. with 4 entries the order is 0, 1, 2, 3, 0.
			if (nowdex == (lencount - 1)) {
				nowdex = 0;
			} else {
				nowdex = nowdex + 1;
			}
		} else {
			lbl_luckylab.text = GameTools.ToLanguage ("妈妈，点击抽奖我就能上电视啦！");
		}
		// Schedules the next line with the delay picked at the top of this method;
		// CloseFWheelPanel and OnDestroy stop it.
		TimerUtil.SetInterval (ShowLuckyLabel, randomchangetime, float.PositiveInfinity);
	}

	private void ShowRewardItem(GameObject goodItem, int id, int num)
	{
		// Looks up the record for id by its type to get the icon, the star level and, for types
		// 74, 47 and 1, the addition level. A slot whose type is unknown or whose icon is empty is
		// destroyed instead of shown.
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
			// The id is stored on img_goods so ShowTips can read it back on click.
			GetUIData (imgGoods).data = id;
			UIEventListener.Get (imgGoods).onClick = ShowTips;
		} else {
			NGUITools.Destroy (goodItem);
		}
	}

	private void ShowTips( GameObject go )
	{
		// Plays the click sound and asks the item viewer to show the tip for the id stored on the
		// clicked object.
		SoundManager.PlaySound (4132 , null , 1f );
		ItemViewer.Channel.PostCommand ("ShowItemTip", (int)GetUIData (go).data, false);
	}

	public void SetChannel(CommandChannel _channel)
	{
		channel = _channel;
	}

	private object PlayRollAnim(object[] value)
	{
		StartFakeFortuneWheel ();
		// RollMask stays on until the final step of StartTrueFortuneWheel hides it.
		RollMask.SetActive (true);
		return null;
	}
	//开始抽奖
	private void StartFakeFortuneWheel()
	{
		// Sets the counters so the marker ends on light getawardindex - 1. The 36 fast steps and
		// 12 base slow steps make four full laps, and truetimes adds the remaining distance. E.g.
		// awardindex 3 and getawardindex 8 give truetimes 4 and 52 steps, ending at (3 + 52) % 12
		// = 7. If the target is at or behind the marker, the else branch adds a lap: awardindex 9
		// and getawardindex 4 give truetimes 6 and end at 3.
		faketimes = 1;
		truetimes = 0;
		excutetimes = 1;
		if (viewItemBusiness.getawardindex - 1 > awardindex) {
			truetimes = viewItemBusiness.getawardindex - 1 - awardindex;
		} else {
			truetimes = viewItemBusiness.getawardindex + 11 - awardindex;
		}
		StartTrueFortuneWheel ();
	}

	private void StartTrueFortuneWheel()
	{
		// Fast phase: 36 steps, 0.01 seconds apart.
		if (faketimes <= 36) {
			TimerUtil.SetTimeout (StartTrueFortuneWheel, 0.01f);
			faketimes++;
		} else {
			// Slow phase: step n waits n × 0.02 seconds, so the marker slows down. At excutetimes
			// = truetimes + 12 the spin ends, the mask is hidden and the award panel opens. This
			// final call still advances the marker below.
			if ((truetimes + 12) == excutetimes) {
				RollMask.SetActive (false);
				DisplayAward ();
			} else {
				float temptimeout = (float)excutetimes * 0.02f;
				TimerUtil.SetTimeout (StartTrueFortuneWheel, temptimeout);
				excutetimes++;
			}
		}
		// Every call moves the marker one light forward, wrapping 11 to 0, and turns off the light
		// it left.
		if (awardindex >= 11) {
			awardindex = 0;
		} else {
			awardindex++;
		}

		if (awardindex == 0) {
			lightwidgt.transform.GetChild (11).gameObject.SetActive (false);
			lightwidgt.transform.GetChild (awardindex).gameObject.SetActive (true);
		} else {
			lightwidgt.transform.GetChild (awardindex - 1).gameObject.SetActive (false);
			lightwidgt.transform.GetChild (awardindex).gameObject.SetActive (true);
		}
	}

	private void RollOneTime( GameObject go )
	{
		// Only sends the request; the animation starts when the reply raises "get_fortunewheel".
		channel.Net.HTTP_PLAY_WHEELOFFORTUNE (1);	
	}

	private void RollTenTime( GameObject go )
	{
		channel.Net.HTTP_PLAY_WHEELOFFORTUNE (10);	
	}

	private void CloseFWheelPanel( GameObject go )
	{
		// Stops the ticker before the module is removed.
		TimerUtil.StopInterval (ShowLuckyLabel);
		channel.PostCommand ("moduleRemove", ModuleConst.MODULE_FORTUNE);
	}

	private void OnDestroy()
	{
		TimerUtil.StopInterval (ShowLuckyLabel);
		channel.RemoveDataListener ("get_fortunewheel", PlayRollAnim);
		channel.RemoveDataListener ("replay_luckylist" , PlayLuckyList);
	}

	private void DisplayAward()
	{
		// The TreasurePanel lists the won items from the same viewItem business object.
		GameObject panel = AddChild (self , "TreasurePanel");		
		panel.AddComponent<TreasureMono>().SetChannel(channel);
	}

	private void DisplayTip( GameObject go )
	{
		costtip.SetActive (true);
	}

	private void CloseTip( GameObject go )
	{
		costtip.SetActive (false);
	}
}
