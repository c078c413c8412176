using System;
using UnityEngine;

/// <summary>
/// View of the main frame (ViewMain): the top bar with nickname, rank, VIP, energy, experience,
/// coin and diamond, its buy buttons and badges, and the bottom tab bar with one button per
/// TabName ("btn_" + tab name), the girls tab carrying the task and supporter badges and the dev
/// tab the free-development badge. MainModule fills the values; the view reports tab taps.
/// </summary>
public class UIMain : BaseMono
{
    public GameObject btnBuyCoin;
    public GameObject btnBuyDiamond;
    public GameObject btnBuyEnergy;
    public GameObject btnUserInfo;
    /// <summary>
    /// The switch to the S-rank development; hidden until the development screen shows it.
    /// </summary>
    public GameObject ChangeToS;
    public UISprite expSlider;
    public UILabel labCoin;
    public UILabel labDiamond;
    public UILabel labEnergy;
    public UILabel labLevel;
    public UILabel labNickName;
    public UILabel vip;
    public UISlider sliderEnergy;
    /// <summary>
    /// Badge for room tasks to hand in.
    /// </summary>
    public GameObject redObj;
    /// <summary>
    /// Badge for a free development.
    /// </summary>
    public GameObject signFreeDev;
    /// <summary>
    /// Badge for a supporter that has enough pieces to be unlocked.
    /// </summary>
    public UISprite supportCanClearFlag;
    /// <summary>
    /// Whether the development feature (button 103) is open; while it is closed, taps on the dev
    /// tab are not reported.
    /// </summary>
    public bool isOpen;
    public Action<TabName> onTabClick;

    private GameObject[] _tabs;
    private TabName _tabIndex;

    /// <summary>
    /// The selected tab: its button shows its spr_select child, the other tabs hide theirs.
    /// </summary>
    public TabName TabIndex
    {
        get { return _tabIndex; }
        set
        {
            _tabIndex = value;
            for (int i = 0; i < _tabs.Length; i++)
            {
                NGUITools.SetActive(GetChild(_tabs[i], "spr_select"), i == (int)value);
            }
        }
    }

    void Awake()
    {
        btnBuyCoin = GetSelfChild("btnBuyCoin");
        btnBuyDiamond = GetSelfChild("btnBuyDiamond");
        btnBuyEnergy = GetSelfChild("btnBuyEnergy");
        btnUserInfo = GetSelfChild("btnUserInfo");
        ChangeToS = GetSelfChild("ChangeToS");
        expSlider = GetSelfChildComponent<UISprite>("expSlider");
        labCoin = GetSelfChildComponent<UILabel>("labCoin");
        labDiamond = GetSelfChildComponent<UILabel>("labDiamond");
        labEnergy = GetSelfChildComponent<UILabel>("labEnergy");
        labLevel = GetSelfChildComponent<UILabel>("labLevel");
        labNickName = GetSelfChildComponent<UILabel>("labNickName");
        vip = GetSelfChildComponent<UILabel>("vip");
        sliderEnergy = GetSelfChildComponent<UISlider>("sliderEnergy");

        string[] tabNames = Enum.GetNames(typeof(TabName));
        _tabs = new GameObject[tabNames.Length];
        for (int i = 0; i < tabNames.Length; i++)
        {
            _tabs[i] = GetSelfChild("btn_" + tabNames[i]);
            UIEventListener.Get(_tabs[i]).onClick = OnTabBtnClick;
        }
        redObj = GetChild(_tabs[(int)TabName.armgrils], "redObj");
        supportCanClearFlag = GetChildComponent<UISprite>(_tabs[(int)TabName.armgrils], "supportCanClearFlag");
        signFreeDev = GetChild(_tabs[(int)TabName.dev], "signFreeDev");
        NGUITools.SetActive(ChangeToS, false);
        NGUITools.SetActive(signFreeDev, false);
        NGUITools.SetActive(supportCanClearFlag.gameObject, false);
    }

    private void OnTabBtnClick(GameObject btn)
    {
        TabName tab = (TabName)Array.IndexOf(_tabs, btn);
        if (tab == TabName.dev && !isOpen)
        {
            return;
        }
        if (onTabClick != null)
        {
            onTabClick(tab);
        }
    }

    public void SetVIPVisible(bool visible)
    {
        NGUITools.SetActive(vip.gameObject, visible);
    }
}
