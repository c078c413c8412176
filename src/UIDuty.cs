/*
 * Shows four duty options for the selected girl and reports the choice through delegates set by
 * the room module. InitView must run after currentSelectGirlID and dutyDatas are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDuty : BaseMono
{
    public List<UISprite> DutyIcons;
    public List<UILabel> GoodFeelingTexts;
    public List<UILabel> CoinTexts;
    public List<GameObject> DutyButtons;
    public GameObject CloseBtn;

    public int currentSelectGirlID = -1;
    public Dictionary<int, DutyData> dutyDatas;
    public Action addLive2D;
    public Action<int> setDutyGirl;
    public CommandChannel channel;

    private List<string> _dutyIcons;
    /// <summary>
    /// Twelve sprite names, four per girl, in button order.
    /// </summary>
    public UIDuty()
    {
        List<string> list = new List<string>();
        list.Add("bg_AG01_p15m");
        list.Add("bg_AG01_p1h");
        list.Add("bg_AG01_p4h");
        list.Add("bg_AG01_p8h");

        list.Add("bg_AG02_p15m");
        list.Add("bg_AG02_p1h");
        list.Add("bg_AG02_p4h");
        list.Add("bg_AG02_p8h");

        list.Add("bg_AG03_p15m");
        list.Add("bg_AG03_p1h");
        list.Add("bg_AG03_p4h");
        list.Add("bg_AG03_p8h");
        _dutyIcons = list;
    }

    // Use this for initialization
    public void Start()
    {
        for (int i = 0; i < 4; i++)
        {
            UIEventListener.Get(DutyButtons[i]).onClick = OnClickDutyButton;
        }
        UIEventListener.Get(CloseBtn).onClick = OnClickCloseBtn;
    }

    public void InitView()
    {
        int index = 0;
        for (int i = 0; i < 4; i++)
        {
            // Girl 2 with button 0 gives index 4, the first name of the second group. The rewards
            // use duty keys 1 to 4 for every girl.
            index = (currentSelectGirlID - 1) * 4 + i;
            DutyIcons[i].spriteName = _dutyIcons[index];
            GoodFeelingTexts[i].text = "+" + dutyDatas[i + 1].good;
            CoinTexts[i].text = "+" + dutyDatas[i + 1].coin;

        }
    }


    void OnClickDutyButton(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        int index = DutyButtons.IndexOf(obj);
        // The duty ID is the button's position plus one, so the order of DutyButtons must match
        // the duty keys.
        setDutyGirl(index + 1);
        channel.Notify("openModuleEnd");
    }

    void OnClickCloseBtn(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        GameObject.DestroyObject(gameObject);
        // The popup is destroyed first; closing without a choice then restores the Live2D model
        // removed when it opened.
        addLive2D();
    }


}
