/*
 * Drives the room selection for three girls, whose ids 1 to 3 map to index 0 to 2 of
 * EnterRoomButtons, redPoints, dutyings and CompleteFlags. SetRoomData reads the duty state from
 * RoomInfo and girlBusinessObject, marks each girl as on duty or finished, and starts a
 * SetDutyData tick that repeats every 1.1 seconds, counts the remaining duty time down and writes
 * it back to RoomInfo.PROTOROOMINFO. ConfigSelectRoomView picks each button's texture and wires
 * clicks only for owned girls while isOpen is set. A click opens a FastDuty panel for the girl on
 * duty, or otherwise reports the room index through selectGirlRoom.
 */
using UnityEngine;
using System.Collections.Generic;
using RalriBex.ArmorGirl.Protocol;
using System;
using System.Linq;

public class MainGirls : BaseMono {
	public GameObject btn_ToEquipSetting;
	public GameObject btn_ToSupportGirls;
	public GameObject redPoint;
	public GameObject supportCanClearFlag;
	public List<GameObject> EnterRoomButtons;

	public List<GameObject> redPoints;
	public List<GameObject> dutyings;
	public List<GameObject> CompleteFlags;

	public Dictionary<int,ProtoUserGirl> ownGirls;
	public bool isOpen = false;
	public Action<int> selectGirlRoom;

	private int _currentSelectRoomIndex = 0;
	private int _remainDutyTime = 0;
	private ProtoRoomInfo _roomInfo = null;
	private int _currentDutyGirlID = 0;
	private UILabel _timeLable;
	/// <summary>
	/// SetRoomData replaces this with the dictionary held by girlBusinessObject, not a copy, so
	/// later changes made there are seen here.
	/// </summary>
	private Dictionary<int, ProtoDutyStatus> _girlsDutyStatue = new Dictionary<int, ProtoDutyStatus>(); 

	public GirlBusinessObject girlBusinessObject;
	public CommandChannel channel;

	public void Awake()
	{
		// i runs over the girl ids 1 to 3, so each list needs at least three entries.
		for(int i=1;i<4;i++)
		{
			redPoints[i - 1].SetActive(false);

			dutyings[i - 1].SetActive(false);

			CompleteFlags[i - 1].SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetRoomData()
	{
		// Must be set before this call, because the countdown writes back into the same object.
		_roomInfo = RoomInfo.PROTOROOMINFO;
		
		_remainDutyTime = _roomInfo.RemainDutyTime;

		_girlsDutyStatue = girlBusinessObject.girlsDutyStatue;
		
		List<int> keys = new List<int>(_girlsDutyStatue.Keys);
		
		for(int i=0;i<keys.Count;i++)
		{			
			// An OnDuty girl wins _currentDutyGirlID over a Finish one; among girls of one status the
			// last key visited wins.
			if(_girlsDutyStatue[keys[i]] == ProtoDutyStatus.OnDuty)
			{
				_currentDutyGirlID = keys[i];

				dutyings[_currentDutyGirlID-1].SetActive(true);

				// Only an on-duty girl gets a time label; for a finished girl _timeLable keeps its
				// earlier value.
				_timeLable = GetChildComponent<UILabel>(dutyings[_currentDutyGirlID-1],"Time");
			}
			else if(_girlsDutyStatue[keys[i]] == ProtoDutyStatus.Finish)
			{
				if(!keys.Any(k => _girlsDutyStatue[k] == ProtoDutyStatus.OnDuty))
				{
					_currentDutyGirlID = keys[i];
				}

				CompleteFlags[keys[i]-1].SetActive(true);
			}
		}

		// Clears any pending tick so that repeated calls do not start parallel countdowns.
		CancelInvoke("SetDutyData");

		if(_currentDutyGirlID!=0)
		{
			SetDutyData();
		}
	}
	
	private void SetDutyData()
	{
		// While time remains, the label shows it and the finished flag stays off.
		if(_remainDutyTime > 0)
		{
			if(_timeLable)
			{
				_timeLable.text = GetTimerStr(_remainDutyTime);
			}

			CompleteFlags[_currentDutyGirlID-1].SetActive(false);
		}
		else
		{
			// The count passes -1 one tick after it reaches 0, so the refresh is requested once
			// per countdown.
			if(_remainDutyTime == -1)
			{
				channel.Net.HTTP_REFRESH(2);
			}

			List<int> keys = new List<int>(_girlsDutyStatue.Keys);

			int newDutyGirlID = -1;
			
			for(int i=0;i<keys.Count;i++)
			{
				if(_girlsDutyStatue[keys[i]] == ProtoDutyStatus.Finish)
				{
					newDutyGirlID = keys[i];
					break;
				}
			}

			// If no girl is finished, both markers go off; otherwise the current girl's finished
			// flag is shown.
			if(newDutyGirlID == -1)
			{
				dutyings[_currentDutyGirlID-1].SetActive(false);

				CompleteFlags[_currentDutyGirlID-1].SetActive(false);
			}
			else
			{
				dutyings[_currentDutyGirlID-1].SetActive(false);

				CompleteFlags[_currentDutyGirlID-1].SetActive(true);
			}
		}

		// Post-decrement: RoomInfo gets the value shown in this tick and the field drops by one,
		// so 5 is stored and the next tick sees 4.
		_roomInfo.RemainDutyTime = _remainDutyTime--;
		
		// Reschedules itself with no stop condition; only the CancelInvoke in SetRoomData ends the
		// chain.
		Invoke("SetDutyData",1.1f);
	}

	private void OnClickEnterRoomButton(GameObject obj)
	{
		_currentSelectRoomIndex = EnterRoomButtons.IndexOf(obj);

		List<int> keys = new List<int>(_girlsDutyStatue.Keys);

		int newDutyGirlID = -1;
		
		for(int i=0;i<keys.Count;i++)
		{
			if(_girlsDutyStatue[keys[i]] == ProtoDutyStatus.OnDuty)
			{
				newDutyGirlID = keys[i];
				break;
			}
		}

		// Button i belongs to girl i+1; clicking the on-duty girl's room opens FastDuty, which is
		// passed SetRoomData.
		if(newDutyGirlID == _currentSelectRoomIndex+1)
		{
			SoundManager.PlaySound (4115);
			GameObject fD = AddChild(gameObject, "FastDuty");
			FastDutyMono aFastDutyMono = fD.AddComponent<FastDutyMono>();
			aFastDutyMono.SetChannel(channel, SetRoomData);
		}
		else
		{
			selectGirlRoom(_currentSelectRoomIndex);
		}
	}

	public void ConfigSelectRoomView()
	{
		// When not open, every button gets the unusable texture and no click handler is set here.
		if(isOpen==true)
		{
			if(ownGirls.Keys.Contains(1))
			{
				SetUITexture(EnterRoomButtons[0].GetComponent<UITexture>(),"btn_ag01_room");

				UIEventListener.Get(EnterRoomButtons[0]).onClick=OnClickEnterRoomButton;
			}
			else
			{
				SetUITexture(EnterRoomButtons[0].GetComponent<UITexture>(),"btn_ag01_room_unusse");
			}

			if(ownGirls.Keys.Contains(2))
			{
				SetUITexture(EnterRoomButtons[1].GetComponent<UITexture>(),"btn_ag02_room");

				UIEventListener.Get(EnterRoomButtons[1]).onClick=OnClickEnterRoomButton;
			}
			else
			{
				SetUITexture(EnterRoomButtons[1].GetComponent<UITexture>(),"btn_ag02_room_unusse");
			}

			if(ownGirls.Keys.Contains(3))
			{
				SetUITexture(EnterRoomButtons[2].GetComponent<UITexture>(),"btn_ag03_room");

				UIEventListener.Get(EnterRoomButtons[2]).onClick=OnClickEnterRoomButton;
			}
			else
			{
				SetUITexture(EnterRoomButtons[2].GetComponent<UITexture>(),"btn_ag03_room_unusse");
			}

		}
		else
		{
			SetUITexture(EnterRoomButtons[0].GetComponent<UITexture>(),"btn_ag01_room_unusse");
			SetUITexture(EnterRoomButtons[1].GetComponent<UITexture>(),"btn_ag02_room_unusse");
			SetUITexture(EnterRoomButtons[2].GetComponent<UITexture>(),"btn_ag03_room_unusse");
		}
	}

	/// <summary>
	/// Timers the string.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="second">Second.</param>
	private string GetTimerStr(int second){
		
		int hour = 0;
		int minutes = 0;
		int secs = 0;
		
		// For 3725 s: hour 1, remainder 125, minutes 2, secs 5, giving "01:02:05". A negative
		// input truncates toward zero and each part clamps to 0, so -5 gives "00:00:00"; hours
		// above 99 print in full.
		hour = second/3600;
		
		int remainder = second%3600;
		
		minutes = remainder/60;
		
		secs = remainder%60;
		
		hour = hour < 0 ? 0 : hour;
		minutes = minutes < 0 ? 0 : minutes;
		secs = secs < 0 ? 0 : secs;
		
		string hourStr = hour < 10 ? ( "0" + hour) : (hour+string.Empty);
		string minutesStr = minutes < 10 ? ( "0" + minutes ) : (minutes+string.Empty);
		string secsStr = secs < 10 ? ( "0" + secs ) : (secs+string.Empty);
		
		return (hourStr+":"+minutesStr+":"+secsStr);
	}
}
