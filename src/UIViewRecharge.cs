/*
 * Builds the recharge page: a VIP progress line and a grid of UIRechargeItem cells filtered from
 * the recharge table, or, for retail ID 0031, a single SDK pay button in place of the grid. The
 * owner must set userBusinessObject, rechargeDatas, vipDatas, activityDatas,
 * activityBusinessObject, the channel and the callbacks before InitView. RefreshView clears the
 * grid and rebuilds every cell through InitEachItem, which works out each card's remaining days
 * and first-purchase state. Cell clicks come back to ItemClick, which either shows an alert or
 * hands the package to buyRechargeItem, adding or removing the fake-member-card listeners around
 * the purchase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIViewRecharge : BaseMono
{
    private CommandChannel channel;

    public UISprite BtnCheckRight;
    public GameObject BtnToWeb;
    public GameObject Btn0031SDK;
    public GameObject GridList;
    public UILabel Lbl0031month;
    public UILabel Lbl0031ten;
    public UILabel VIPLabel;
    public GameObject RechargeDes;
    public UIButton BtnBack;
    public UILabel TxtRechargeCount;
    public UILabel TxtVIP;

    /// <summary>
    /// Days left on the card whose expiry is monthCardTime or MonthCardATime, as last computed in
    /// InitEachItem; ItemClick compares it to 60.
    /// </summary>
    private int monthCardOddDay;
    /// <summary>
    /// Days left on the SeasonCardTime card; ItemClick blocks a new purchase at 90 or more.
    /// </summary>
    private int seasonCardOddDay;

    public bool fakemembercard;

    private GameUserBusinessObject _userBusinessObject;
    public ActivityBusinessObject activityBusinessObject;
    private Dictionary<int, RechargeData> _rechargeDatas;
    private Dictionary<int, VipData> _vipDatas;
    public Dictionary<int,ActivityData> activityDatas;

    /// <summary>
    /// The cell most recently set up by InitEachItem; ItemClick attaches and detaches its
    /// SetIsFakeMemberCard listener.
    /// </summary>
    private UIRechargeItem _uiRechargeItem;

    // Action to BuyRechargeItem
    private Action<RechargeData> _buyRechargeItem;

    // Action to LoadSpecialRightView
    private Action _loadSpecialRightView;

    // Action to ClickBackBtn
    private Action _clickBackBtn;

    private List<RechargeData> _rechargeList = new List<RechargeData>();

    /// <summary>
    /// IDs of packages already bought, taken from chargedTypes; a type 1 package not listed here is
    /// treated as a first purchase.
    /// </summary>
    private List<int> _chargetypelist = new List<int>();

    public void InitView()
    {
        BtnCheckRight.gameObject.SetActive(Const.isShowVIP);
        VIPLabel.gameObject.SetActive(Const.isShowVIP);
        BtnToWeb.SetActive(false);
        // Retail ID 0031 replaces the package grid with one SDK button and a card summary.
        if (SDKMono.retailID.Equals("0031"))
        {
            Set0031View();
            UIEventListener.Get(Btn0031SDK).onClick = To0031Charge;
        }
        else
        {
            Btn0031SDK.SetActive(false);
            GridList.SetActive(true);
        }

        // A null chargedTypes keeps the previous list, so the Contains checks never see null.
        if (_userBusinessObject.gameUserProto.chargedTypes != null)
        {
            _chargetypelist = _userBusinessObject.gameUserProto.chargedTypes;
        }
        RefreshView();

        UIEventListener.Get(BtnCheckRight.gameObject).onClick = LoadSpecialRightView;
        UIEventListener.Get(BtnBack.gameObject).onClick = ClickBackBtn;
        // Only when areaversion is 2 does the web button appear, and then only if VIP display is
        // on.
        if (SDKMono.areaversion == 2)
        {
            BtnToWeb.SetActive(Const.isShowVIP);
            UIEventListener.Get(BtnToWeb).onClick = ToOffcialWeb;
        }
    }

    /// <summary>
    /// Re-reads chargedTypes and rebuilds the grid from scratch on each call, so repeated calls do
    /// not stack cells.
    /// </summary>
    public void RefreshView()
    {
        if (_userBusinessObject.gameUserProto.chargedTypes != null)
        {
            _chargetypelist = _userBusinessObject.gameUserProto.chargedTypes;
        }
        ClearTable();
        _rechargeList.Clear();

        // The remaining charge works out to nextNextVip minus vipExperience, floored at 0.
        // Example: vipLevel 0, charge 0 at key 1 and 100 at key 2, experience 30: currentNexepuece
        // is 30, count is 100, so 70 shows. Keys are the level plus one, so key vipLevel + 1 must
        // exist.
        int cVip = _userBusinessObject.gameUserProto.vipExperience;
        int cNextVip = _vipDatas[_userBusinessObject.gameUserProto.vipLevel + 1].charge;
        VIPLabel.text = _vipDatas[_userBusinessObject.gameUserProto.vipLevel + 1].name;
        // Clamps to the last key so the top level reads its own threshold instead of a missing
        // key.
        int nextVIPLevel = _userBusinessObject.gameUserProto.vipLevel + 2 > _vipDatas.Count
            ? _vipDatas.Count
            : _userBusinessObject.gameUserProto.vipLevel + 2;
        int nextNextVip = _vipDatas[nextVIPLevel].charge;
        int currentNexepuece = cVip - cNextVip;
        int count = nextNextVip - cNextVip;

        TxtRechargeCount.text = GameTools.ToLanguage("再充值") + "  [95ffa1]" + (count - currentNexepuece < 0 ? 0 : count - currentNexepuece) + "[-]";
        TxtVIP.text = "VIP" + (_userBusinessObject.gameUserProto.vipLevel + 1);

        // With member cards hidden, only type 1 packages are listed. Otherwise all are listed
        // except IDs 7 and 8 when areaversion is 2, or IDs 9 and 10 in any other area.
        foreach (var item in _rechargeDatas.Values)
        {
            if (!Const.isShowMemberCard)
            {
                if (item.type == 1)
                {
                    _rechargeList.Add(item);
                }
            }
            else
                if (SDKMono.areaversion == 2)
                {
                    if (item.id != 7 && item.id != 8)
                    {
                        _rechargeList.Add(item);
                    }
                }
                else
                {
                    if (item.id != 9 && item.id != 10)
                    {
                        _rechargeList.Add(item);
                    }
                }
        }
        int entryCount = _rechargeList.Count;
        if (entryCount > 0)
        {
            for (int i = 0; i < entryCount; i++)
            {
                // Types 2 and 3 are tied to an activity and get no cell while that activity is
                // closed; activityDatas must hold the package's activity key.
                if(_rechargeList[i].type == 2 || _rechargeList[i].type == 3)
                {
                    int actid = activityDatas[_rechargeList[i].activity].id;
                    if (!activityBusinessObject.IsOpen(actid))
                    {
                        continue;
                    }
                }
                GameObject item = AddChild(GridList, "RechargeItem");
                InitEachItem(_rechargeList[i], item);
            }
            // Reposition lays out the cells just added.
            GridList.GetComponent<UIGrid>().Reposition();
        }
        // The VIP hint shows only below level 12 with VIP display on.
        if (_userBusinessObject.gameUserProto.vipLevel < 12&&Const.isShowVIP)
        {
            RechargeDes.SetActive(true);
        }
        else
        {
            RechargeDes.SetActive(false);
        }
    }

    /// <summary>
    /// Configures one cell in order: its data and click handler, the card flags by type, then the
    /// channel, and only then Init, which reads all of these.
    /// </summary>
    private void InitEachItem(RechargeData data, GameObject item)
    {
        _uiRechargeItem = item.GetComponent<UIRechargeItem>();
        _uiRechargeItem.itemData = data;
        _uiRechargeItem.itemClickFun = ItemClick;
        if (data.type == 2)
        {
            // Current time in seconds is the whole seconds elapsed since gameStartTime (in ticks)
            // plus stamp. Days left is the expiry minus this, divided by 86400 and rounded up, so
            // 1.2 days shows 2, and an expiry already passed gives 0 or less and leaves the flag
            // unset.
            var now = (double)((DateTime.Now.Ticks - _userBusinessObject.gameStartTime) / TimeSpan.TicksPerSecond) +
                      _userBusinessObject.stamp;
            var dif = ((double)_userBusinessObject.gameUserProto.monthCardTime - now) / 86400;
            monthCardOddDay = Convert.ToInt32(Math.Ceiling(dif));
            if (monthCardOddDay > 0)
            {
                _uiRechargeItem.ismonthcardbuy = true;
                _uiRechargeItem.oddDays = monthCardOddDay;
            }
        }
        else if (data.type == 5)
        {
            var now = (double)((DateTime.Now.Ticks - _userBusinessObject.gameStartTime) / TimeSpan.TicksPerSecond) +
                      _userBusinessObject.stamp;
            var dif = ((double)_userBusinessObject.gameUserProto.MonthCardATime - now) / 86400;
            monthCardOddDay = Convert.ToInt32(Math.Ceiling(dif));
            if (monthCardOddDay > 0)
            {
                _uiRechargeItem.ismonthcardbuy = true;
                _uiRechargeItem.oddDays = monthCardOddDay;
            }
        }
        else if (data.type == 4)
        {
            var now = (double)((DateTime.Now.Ticks - _userBusinessObject.gameStartTime) / TimeSpan.TicksPerSecond) +
                      _userBusinessObject.stamp;
            var dif = ((double)_userBusinessObject.gameUserProto.SeasonCardTime - now) / 86400;
            seasonCardOddDay = Convert.ToInt32(Math.Ceiling(dif));
            if (seasonCardOddDay > 0)
            {
                _uiRechargeItem.ismonthcardbuy = true;
                _uiRechargeItem.oddDays = seasonCardOddDay;
            }
        }
        else if (data.type == 3)
        {
            // Any non-zero isLifetimeMember counts as bought.
            _uiRechargeItem.ismenbercrdbuy = _userBusinessObject.gameUserProto.isLifetimeMember != 0 ? true : false;
            _uiRechargeItem.isfakemenbercrdbuy = _userBusinessObject.FakeMemberCardInUserView;
        }
        // Only a type 1 package whose ID is not in chargedTypes gets notfirstbuy false, which
        // makes the cell show rechargeDes and DoubleFlag; every other type counts as not first.
        if (!_chargetypelist.Contains(data.id) && data.type == 1)
        {
            _uiRechargeItem.notfirstbuy = false;
        }
        else
        {
            _uiRechargeItem.notfirstbuy = true;
        }
        _uiRechargeItem.SetChannel(channel);
        _uiRechargeItem.Init();
    }

    private void LoadSpecialRightView(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        _loadSpecialRightView();
    }

    private void ToOffcialWeb(GameObject go)
    {
        var userObject =
           (GameUserBusinessObject)
               channel.PostCommand("getBusiness", new object[] { "user" });
        SDKMono.Pay3Part(userObject.gameUserProto.level, userObject.gameUserProto.vipLevel);
    }

    /// <summary>
    /// Fills the 0031 summary: month card days left, computed as in InitEachItem and shown as 0
    /// once expired, and one of two fixed labels chosen by the lifetime or fake member flag.
    /// </summary>
    void Set0031View()
    {
        var now = (double)((DateTime.Now.Ticks - _userBusinessObject.gameStartTime) / TimeSpan.TicksPerSecond) +
                      _userBusinessObject.stamp;
        var dif = ((double)_userBusinessObject.gameUserProto.monthCardTime - now) / 86400;
        var count = Convert.ToInt32(Math.Ceiling(dif));
        if (count > 0)
        {
            Lbl0031month.text = count.ToString();
        }
        else
        {
            Lbl0031month.text = "0";
        }
        if (_userBusinessObject.gameUserProto.isLifetimeMember != 0||_userBusinessObject.FakeMemberCardInUserView)
        {
            Lbl0031ten.text = "已購買";
        }
        else
        {
            Lbl0031ten.text = "未購買";
        }

        Btn0031SDK.SetActive(true);
        GridList.SetActive(false);
        SetUITexture(Btn0031SDK.GetComponent<UITexture>(), "0031charge");
    }

    void To0031Charge(GameObject go)
    {
        SDKMono.Pay(1, "ag0001", 99, 60, "钻石", "钻石", 0, 0, null, null);
    }

    void ClickBackBtn(GameObject obj)
    {
        _clickBackBtn();
    }

    /// <summary>
    /// Types other than 2, 3 and 4 (type 5 included) buy directly. Type 2 with 60 or more days left
    /// and type 4 with 90 or more show an alert instead. Type 3 alerts when isLifetimeMember is 1
    /// or the fake flag is set; otherwise it registers both fake-member listeners before buying, so
    /// a change updates both the view and the cell. Every other purchase removes those listeners
    /// first.
    /// </summary>
    public void ItemClick(RechargeData data)
    {
        if (data.type != 2&& data.type != 3 && data.type != 4)
        {
            channel.RemoveDataListener("change_fake_member_card", ChangeFakeMember);
            channel.RemoveDataListener("change_is_fake_member_card", _uiRechargeItem.SetIsFakeMemberCard);
            _buyRechargeItem(data);
        }
        else if(data.type == 2)
        {
            if (monthCardOddDay >= 60)
            {
                Alert.Show(50066, 1, null, null, null, true, "确定", "取消");
            }
            else
            {
                channel.RemoveDataListener("change_fake_member_card", ChangeFakeMember);
                channel.RemoveDataListener("change_is_fake_member_card", _uiRechargeItem.SetIsFakeMemberCard);
                _buyRechargeItem(data);
            }
        }else if(data.type == 4)
        {
            if (seasonCardOddDay >= 90)
            {
                Alert.Show(50068, 1, null, null, null, true, "确定", "取消");
            }
            else
            {
                channel.RemoveDataListener("change_fake_member_card", ChangeFakeMember);
                channel.RemoveDataListener("change_is_fake_member_card", _uiRechargeItem.SetIsFakeMemberCard);
                _buyRechargeItem(data);
            }
        }
        else if (data.type == 3)
        {
            if (_userBusinessObject.gameUserProto.isLifetimeMember == 1||_userBusinessObject.FakeMemberCardInUserView)
            {
                {
                    Alert.Show(50067, 1, null, null, null, true, "确定", "取消");
                }
            }
            else
            {
                channel.AddDataListener("change_fake_member_card", ChangeFakeMember);
                channel.AddDataListener("change_is_fake_member_card", _uiRechargeItem.SetIsFakeMemberCard);
                _buyRechargeItem(data);
            }
        }
    }

    public GameUserBusinessObject userBusinessObject
    {
        get { return _userBusinessObject; }
        set { _userBusinessObject = value; }
    }

    public Dictionary<int, RechargeData> rechargeDatas
    {
        get { return _rechargeDatas; }
        set { _rechargeDatas = value; }
    }

    public Dictionary<int, VipData> vipDatas
    {
        get { return _vipDatas; }
        set { _vipDatas = value; }
    }

    public Action<RechargeData> buyRechargeItem
    {
        get { return _buyRechargeItem; }
        set { _buyRechargeItem = value; }
    }

    public Action loadSpecialRightView
    {
        get { return _loadSpecialRightView; }
        set { _loadSpecialRightView = value; }
    }

    public Action clickBackBtn
    {
        set { _clickBackBtn = value; }
    }

    /// <summary>
    /// GetComponentsInChildren with true includes inactive objects and GridList itself, so the root
    /// is skipped and everything under it is destroyed.
    /// </summary>
    private void ClearTable()
    {
        Transform[] lis = GridList.GetComponentsInChildren<Transform>(true);
        foreach (var item in lis)
        {
            if (item != GridList.transform)
            {
                NGUITools.Destroy(item.gameObject);
            }
        }
    }

    public void SetChannel(CommandChannel _channel)
    {
        channel = _channel;
    }

    /// <summary>
    /// Listener for change_fake_member_card; stores the flag that Set0031View, InitEachItem and
    /// ItemClick read.
    /// </summary>
    public object ChangeFakeMember(object[] fakebool)
    {
        _userBusinessObject.FakeMemberCardInUserView = (bool)fakebool[0];
        return null;
    }

    /// <summary>
    /// Removes only the view's listener; the cell removes its own in its OnDestroy.
    /// </summary>
    void OnDestroy()
    {
        channel.RemoveDataListener("change_fake_member_card", ChangeFakeMember);
    }
}
