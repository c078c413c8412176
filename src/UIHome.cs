using System;
using UnityEngine;

/// <summary>
/// View of the home screen's menu (MainMenuLeft): the feature buttons whose visibility changes sit
/// in a grid (uigrid), each badge on its button, the recharge button with its first-charge art,
/// and the emergency boss button. HomeModule wires the buttons and sets their visibility; the
/// view shows data and reports the emergency tap.
/// </summary>
public class UIHome : BaseMono
{
    public GameObject awardBtn;
    public GameObject btn_chat;
    public GameObject btn_fwheel;
    public GameObject btn_holiday;
    public GameObject btn_rank;
    public GameObject btn_share;
    public GameObject btn_shop;
    public GameObject btn_timeShop;
    public GameObject btn_union;
    public GameObject btnFirstCharge;
    public GameObject btnMail;
    public GameObject btnRecharge;
    public GameObject btnSignIn;
    /// <summary>
    /// Badge on the holiday button while days remain to collect.
    /// </summary>
    public GameObject holimark;
    public UILabel labFC;
    public GameObject newChat;
    public GameObject newSignIcon;
    public UISprite sprFC;
    public GameObject uigrid;
    public Action onEmergencyClick;
    public Action<int> OnNoticeClick;

    private CommandChannel _channel;
    private GameObject _btnEmergency;
    private GameObject _newAwardIcon;
    private HomeVO _data;

    /// <summary>
    /// Shows the emergency button while a boss is open, and greys the award button while its
    /// feature is closed.
    /// </summary>
    public HomeVO data
    {
        get { return _data; }
        set
        {
            _data = value;
            NGUITools.SetActive(_btnEmergency, _data.isEmergency);
            awardBtn.GetComponent<UISprite>().color = _data.isGrayAwardBtn ? Color.white : Color.gray;
        }
    }

    /// <summary>
    /// The badge on the award button for an award to collect.
    /// </summary>
    public bool ShowNewAwardIcon
    {
        get { return _newAwardIcon.activeSelf; }
        set { NGUITools.SetActive(_newAwardIcon, value); }
    }

    void Awake()
    {
        uigrid = GetSelfChild("uigrid");
        awardBtn = GetChild(uigrid, "awardBtn");
        btn_holiday = GetChild(uigrid, "btn_holiday");
        btn_rank = GetChild(uigrid, "btn_rank");
        btn_share = GetChild(uigrid, "btn_share");
        btn_shop = GetChild(uigrid, "btn_shop");
        btn_union = GetChild(uigrid, "btn_union");
        btnMail = GetChild(uigrid, "btnMail");
        btnRecharge = GetChild(uigrid, "btnRecharge");
        btnSignIn = GetChild(uigrid, "btnSignIn");
        btnFirstCharge = GetChild(btnRecharge, "btnFirstCharge");
        sprFC = GetChildComponent<UISprite>(btnRecharge, "sprFC");
        labFC = GetChildComponent<UILabel>(btnRecharge, "labFC");
        btn_chat = GetSelfChild("btn_chat");
        btn_fwheel = GetSelfChild("btn_fwheel");
        btn_timeShop = GetSelfChild("btn_timeShop");
        _btnEmergency = GetSelfChild("btn_emergency");
        holimark = GetChild(btn_holiday, "holimark");
        newSignIcon = GetChild(btnSignIn, "newSignIcon");
        newChat = GetChild(btn_chat, "newChat");
        _newAwardIcon = GetChild(awardBtn, "newAwardIcon");
        NGUITools.SetActive(newChat, false);
        NGUITools.SetActive(_btnEmergency, false);
        UIEventListener.Get(_btnEmergency).onClick = OnEmergencyBtnClick;
    }

    public void SetChannel(CommandChannel channel)
    {
        _channel = channel;
    }

    private void OnEmergencyBtnClick(GameObject btn)
    {
        if (onEmergencyClick != null)
        {
            onEmergencyClick();
        }
    }
}
