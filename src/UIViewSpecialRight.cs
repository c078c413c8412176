/*
 * Shows the VIP privileges page one level at a time and lets the player claim that level's reward.
 * Pages are keyed by _showVIPID into vipDatas, while the reward level sent to the server and
 * tested in vipRewardMark is _showVIPID minus 1. InitView wires the buttons, prints the progress
 * line, opens the page whose reward level is the player's current level and subscribes to
 * user_notify; the owner must set userBusinessObject, vipDatas and channel first. A claim goes
 * from GetAward to the server request, then to a user_notify that runs RefreshView, which alerts
 * the granted items once the claim bit appears and redraws the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIViewSpecialRight : BaseMono
{
    public List<GameObject> Rewards;
    public List<GameObject> SelectRewards;
    public UILabel DiamondTxt;
    public UILabel VIPDes;

    public UILabel TxtNextVIP;
    public UILabel TxtNextVIP2;
    public UILabel TxtNextVIP3;
    public UISprite ButtonGetAward;
    public UILabel ButtonLabel;
    public UIButton ButtonLeftArrow;
    public UIButton ButtonRightArrow;
    public UIButton CloseButton;
    public UILabel SelectedsLabel;

    public GameObject RechargeDes;

    public UILabel VIPLabel;
    public UILabel PreLevel;
    public UILabel NextLevel;

    public GameObject RechargeBtn;

    private GameUserBusinessObject _userBusinessObject;
    private Dictionary<int, VipData> _vipDatas;

    private CommandChannel _channel;
    private BoxCollider _buttonGetAwardBoxCollider;
    private GameObject _oldClickBtn;

    // Action to ClickCloseBtn
    private Action _clickCloseBtn;

    /// <summary>
    /// Key into vipDatas of the page shown; its reward level is one less.
    /// </summary>
    private int _showVIPID = 2;
    /// <summary>
    /// Index of the chosen option among SelectRewards, sent with the claim; set to 0 for levels
    /// without a choice.
    /// </summary>
    private int _selectedindex = -1;
    /// <summary>
    /// Options of the award entry that contains '|'; null when the level has no choice.
    /// </summary>
    private string[] _selectReward;

    /// <summary>
    /// Reward strings of the current claim, each in id,count form, read by AlertRewards.
    /// </summary>
    private List<string> _getedRewards = new List<string>();
    /// <summary>
    /// Key of the page a claim was sent for, or -1 when none is pending.
    /// </summary>
    private int _claimingVIPID = -1;

    public void InitView()
    {
        UIEventListener.Get(ButtonGetAward.gameObject).onClick = GetAward;
        UIEventListener.Get(ButtonLeftArrow.gameObject).onClick = ClickLeftArrow;
        UIEventListener.Get(ButtonRightArrow.gameObject).onClick = ClickRightArrow;
        UIEventListener.Get(CloseButton.gameObject).onClick = ClickCloseBtn;
        UIEventListener.Get(RechargeBtn).onClick = RechargeBtnClickHandler;
        _buttonGetAwardBoxCollider = ButtonGetAward.GetComponent<BoxCollider>();

        int cVip = _userBusinessObject.gameUserProto.vipExperience;
        int cNextVip = _vipDatas[_userBusinessObject.gameUserProto.vipLevel + 1].charge;
        VIPLabel.text = _vipDatas[_userBusinessObject.gameUserProto.vipLevel + 1].name;
        int nextVIPLevel = _userBusinessObject.gameUserProto.vipLevel + 2 > _vipDatas.Count
            ? _vipDatas.Count
            : _userBusinessObject.gameUserProto.vipLevel + 2;
        int nextNextVip = _vipDatas[nextVIPLevel].charge;
        int currentNexepuece = cVip - cNextVip;
        int count = nextNextVip - cNextVip;
        // Same remaining-charge formula as the recharge page: the threshold at key min(vipLevel +
        // 2, Count) minus vipExperience, floored at 0.
        DiamondTxt.text = GameTools.ToLanguage("再充值") + "[95ffa1]" + (count - currentNexepuece < 0 ? 0 : count - currentNexepuece) + "[-]";

        // Below the top, nextVIPLevel - 1 is vipLevel + 1, so the page opened pays the player's
        // current level; a result of 1 is raised to 2. At the top the clamp gives Count - 1
        // instead.
        _showVIPID = nextVIPLevel - 1 == 1 ? 2 : nextVIPLevel - 1;
        ChangeRewardView(_showVIPID);
        TxtNextVIP.text = "VIP" + (_userBusinessObject.gameUserProto.vipLevel + 1);
        // Every user update redraws the page and alerts the rewards of a claim just made; the close and
        // recharge handlers remove this listener.
        channel.AddDataListener("user_notify", RefreshView);

        // The recharge hint shows only below VIP 12.
        if (_userBusinessObject.gameUserProto.vipLevel < 12)
        {
            RechargeDes.SetActive(true);
        }
        else
        {
            RechargeDes.SetActive(false);
        }

        ShowPreAndNextLevel();
    }

    /// <summary>
    /// Looks up each reward's name through GetGoodsInfo by its ID and shows one floating message
    /// per item with its count.
    /// </summary>
    private void AlertRewards()
    {
        for (int i = 0; i < _getedRewards.Count; i++)
        {
            var item = _getedRewards[i];
            var itemarr = item.Split(',');
            Dictionary<string, string> itemdata = (Dictionary<string, string>)channel.PostCommand("GetGoodsInfo", new object[] { itemarr[0], true });
            var str = GameTools.ToLanguage("您获取了") + " " + itemarr[1] + " " + GameTools.ToLanguage("个") + " " + itemdata["name"];
            FloatPanelManager.Instance.Show(str);
        }
    }

    private object RefreshView(object[] value)
    {
        // Alerts only when the pending claim is for this page and its bit is now set in
        // vipRewardMark; clearing _claimingVIPID first keeps later notifications from alerting
        // again. This runs before ChangeRewardView because that call clears _getedRewards and
        // drops the chosen option.
        if (_claimingVIPID == _showVIPID && IsVIPGetted(_showVIPID - 1))
        {
            _claimingVIPID = -1;
            AlertRewards();
        }
        ChangeRewardView(_showVIPID);
        return null;
    }

    private void ChangeRewardView(int vipID)
    {
        VipData vipData = _vipDatas[vipID];
        var s = "VIP" + vipData.level;
        TxtNextVIP2.text = s;
        TxtNextVIP3.text = s;
        // Privilege text built from eight VipData fields, each value wrapped in a color tag.
        VIPDes.text =
            GameTools.ToLanguage("1.每日可免费复活") + "[2aff00]" + vipData.freerebirth + "[-]" + GameTools.ToLanguage("次") + "\n" +
            GameTools.ToLanguage("2.每日可兑换金币") + "[2aff00]" + vipData.getmoney + "[-]" + GameTools.ToLanguage("次") + "\n" +
            GameTools.ToLanguage("3.每日可镇压次数") + "[2aff00]" + vipData.multibattle + "[-]" + GameTools.ToLanguage("次") + "\n" +
            GameTools.ToLanguage("4.好友上限增加至") + "[2aff00]" + vipData.maxFriend +
            "[-]\n" +
            GameTools.ToLanguage("5.可好友互动次数") + "[2aff00]" + vipData.maxInteract +
            "[-]" + GameTools.ToLanguage( "次") + "\n" +
              GameTools.ToLanguage("6.每日可购买体力") + "[2aff00]" + vipData.buyEnergyTime + "[-]" + GameTools.ToLanguage("次") + "\n" +
            GameTools.ToLanguage("7.每日可快速执勤") + "[2aff00]" + vipData.fastDuty + "[-]" + GameTools.ToLanguage("次") + "\n" +
              GameTools.ToLanguage("8.每日可联盟捐献") + "[2aff00]" + vipData.donateTime + "[-]" + GameTools.ToLanguage("次") + "\n";


        for (int i = 0; i < 4; i++)
        {
            Rewards[i].SetActive(false);
            SelectRewards[i].SetActive(false);
            _getedRewards.Clear();
        }

        // Award format: entries are split by ';' and each is an 'id,count' pair; an entry with '|'
        // lists options to pick one from. Example '101,5;202,1|203,1' gives a fixed 101 x5 and a
        // choice of 202 or 203. If several entries contain '|', the last one wins.
        if (!string.IsNullOrEmpty(vipData.award))
        {
            var normalreward = new List<string>();
            _selectReward = null;
            var itemArray = vipData.award.Split(';');
            for (int i = 0; i < itemArray.Count(); i++)
            {
                var item = itemArray[i];
                var itemArray2 = item.Split('|');
                if (itemArray2.Count() == 1)
                {
                    normalreward.Add(item);
                }else
                {
                    _selectReward = itemArray2;
                }
            }

            // Fixed rewards fill the Rewards slots in order and are also queued in _getedRewards
            // for the claim alert.
            var count1 = normalreward.Count;
            if (count1 > 0)
            {
                for (int i = 0; i < count1; i++)
                {
                    var item = Rewards[i];
                    item.SetActive(true);
                    var f = normalreward[i];
                    _getedRewards.Add(f);
                    var itemss = f.Split(',');
                    ItemInfo itemInfo = ItemInfo.GetItemInfo(_channel, Convert.ToInt32(itemss[0]));
                    itemInfo.Count = Convert.ToInt32(itemss[1]);
                    item.GetComponent<ItemViewer>().SetInfo(itemInfo);
                    item.GetComponent<ItemViewer>().New = false;
                }
            }

            // Option slots get a click handler and tips; none counts as chosen until
            // OnClickSelectItem runs.
            if(_selectReward != null)
            {
                count1 = _selectReward.Count();
                if (count1 > 0)
                {
                    for (int i = 0; i < count1; i++)
                    {
                        var item = SelectRewards[i];
                        item.SetActive(true);
                        UIEventListener.Get(item).onClick = OnClickSelectItem;
                        var f = _selectReward[i];
                        var itemss = f.Split(',');
                        ItemInfo itemInfo = ItemInfo.GetItemInfo(_channel, Convert.ToInt32(itemss[0]));
                        itemInfo.Count = Convert.ToInt32(itemss[1]);
                        item.GetComponent<ItemViewer>().SetInfo(itemInfo);
                        item.GetComponent<ItemViewer>().New = false;
                        item.GetComponent<ItemViewer>().useTips = true;
                    }
                }
            }
            
        }
        // Without a choice, the button is live only if the level's bit is unset, the player's
        // vipLevel reaches the page's reward level and the award is non-empty. With a choice, it
        // always starts disabled and waits for an option click.
        if(_selectReward == null)
        {
            if (!IsVIPGetted(_showVIPID - 1) && _userBusinessObject.gameUserProto.vipLevel >= _showVIPID - 1 && !string.IsNullOrEmpty(vipData.award))
            {
                _selectedindex = 0;
                ButtonGetAward.GetComponent<UISprite>().spriteName = "btn_achievement_receive";
                ButtonLabel.text = GameTools.ToLanguage("领取奖励");
                _buttonGetAwardBoxCollider.enabled = true;

            }
            else if (IsVIPGetted(_showVIPID - 1))
            {
                ButtonGetAward.GetComponent<UISprite>().spriteName = "btn_achievement_unreceive";
                ButtonLabel.text = GameTools.ToLanguage("已领取");
                _buttonGetAwardBoxCollider.enabled = false;
            }
            else
            {
                ButtonGetAward.GetComponent<UISprite>().spriteName = "btn_achievement_unreceive";
                ButtonLabel.text = GameTools.ToLanguage("未领取");
                _buttonGetAwardBoxCollider.enabled = false;
            }
            SelectedsLabel.gameObject.SetActive(false);
        }
        else
        {
            if (IsVIPGetted(_showVIPID - 1))
            {
                ButtonGetAward.GetComponent<UISprite>().spriteName = "btn_achievement_unreceive";
                ButtonLabel.text = GameTools.ToLanguage("已领取");
                _buttonGetAwardBoxCollider.enabled = false;
            }
            else
            {
                ButtonGetAward.GetComponent<UISprite>().spriteName = "btn_achievement_unreceive";
                ButtonLabel.text = GameTools.ToLanguage("未领取");
                _buttonGetAwardBoxCollider.enabled = false;
                SelectedsLabel.gameObject.SetActive(true);
            }
            // Clears the highlight left over from the previous page's selection.
            if (_oldClickBtn)
            {
                _oldClickBtn.GetComponent<ItemViewer>().selectBg.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Tests bit vipLv of vipRewardMark; for vipLv 3 the mask is 8.
    /// </summary>
    private bool IsVIPGetted(int vipLv)
    {
        var bit = 1 << vipLv;
        var getted = bit & _userBusinessObject.gameUserProto.vipRewardMark;
        return getted > 0;
    }

    /// <summary>
    /// Records the option's index, enables the button under the same claim rule as
    /// ChangeRewardView, and moves the highlight from the previous option to this one.
    /// </summary>
    private void OnClickSelectItem(GameObject obj)
    {
        _selectedindex = SelectRewards.IndexOf(obj);
        if (!IsVIPGetted(_showVIPID - 1) && _userBusinessObject.gameUserProto.vipLevel >= _showVIPID - 1)
        {
            ButtonGetAward.GetComponent<UISprite>().spriteName = "btn_achievement_receive";
            ButtonLabel.text = GameTools.ToLanguage("领取奖励");
            _buttonGetAwardBoxCollider.enabled = true;
        }
        obj.GetComponent<ItemViewer>().selectBg.gameObject.SetActive(true);
        if (_oldClickBtn && _oldClickBtn != obj)
        {
            _oldClickBtn.GetComponent<ItemViewer>().selectBg.gameObject.SetActive(false);
        }
        _oldClickBtn = obj;
    }

    /// <summary>
    /// Appends the chosen option so the alert covers it, marks this page as pending, and sends the
    /// reward level with the option index. Without a choice, _selectedindex is the 0 set by
    /// ChangeRewardView.
    /// </summary>
    private void GetAward(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        if(_selectReward != null)
        {
            _getedRewards.Add(_selectReward[_selectedindex]);
        }
        _claimingVIPID = _showVIPID;
        channel.Net.HTTP_GET_VIPREWARDS(_showVIPID - 1, _selectedindex);
    }

    /// <summary>
    /// Stops at key 1 without redrawing; ShowPreAndNextLevel hides this arrow on key 2.
    /// </summary>
    private void ClickLeftArrow(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        _showVIPID--;
        _showVIPID = _showVIPID <= 1 ? 1 : _showVIPID;
        if(_showVIPID == 1)
        {
            return;
        }
        ChangeRewardView(_showVIPID);

        ShowPreAndNextLevel();
    }

    /// <summary>
    /// Stops at Count + 1 without redrawing, so the last page the arrows reach is key Count.
    /// </summary>
    private void ClickRightArrow(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        int entryCount = _vipDatas.Count;
        _showVIPID++;
        _showVIPID = _showVIPID >= entryCount + 1 ? entryCount + 1 : _showVIPID;
        if (_showVIPID == entryCount + 1)
        {
            return;
        }
        ChangeRewardView(_showVIPID);

        ShowPreAndNextLevel();
    }

    /// <summary>
    /// The left arrow hides on key 2; the right arrow hides on key Count but is only updated while
    /// the left arrow is shown. The side labels show the previous and next reward levels, clamped
    /// to 1 and Count - 1: with 13 entries and key 5 they read VIP3 and VIP5.
    /// </summary>
    void ShowPreAndNextLevel()
    {
        int entryCount = _vipDatas.Count;
        //此处的页面信息要减1
        if (_showVIPID - 1 - 1 == 0)
        {
            ButtonLeftArrow.gameObject.SetActive(false);
        }
        else
        {
            ButtonLeftArrow.gameObject.SetActive(true);
            if (_showVIPID - 1 + 1 == entryCount)
            {
                ButtonRightArrow.gameObject.SetActive(false);
            }
            else
            {
                ButtonRightArrow.gameObject.SetActive(true);
            }
        }

        //此处的页面信息要减1
        PreLevel.text = "VIP" + ((_showVIPID - 1 - 1 <= 0) ? 1 : (_showVIPID - 1 - 1));
        NextLevel.text = "VIP" + ((_showVIPID - 1 + 1 >= entryCount - 1) ? entryCount - 1 : (_showVIPID - 1 + 1));
    }

    private void ClickCloseBtn(GameObject obj)
    {
        SoundManager.PlaySound(4115);
        channel.PostCommand("moduleRemove", new object[] { ModuleConst.MODULE_RECHARGE });
        channel.RemoveDataListener("user_notify", RefreshView);
    }

    private void RechargeBtnClickHandler(GameObject obj)
    {
        _clickCloseBtn();
        channel.RemoveDataListener("user_notify", RefreshView);
    }

    public GameUserBusinessObject userBusinessObject
    {
        get { return _userBusinessObject; }
        set { _userBusinessObject = value; }
    }

    public Dictionary<int, VipData> vipDatas
    {
        get { return _vipDatas; }
        set { _vipDatas = value; }
    }

    public CommandChannel channel
    {
        get { return _channel; }
        set { _channel = value; }
    }

    public Action clickCloseBtn
    {
        get { return _clickCloseBtn; }
        set { _clickCloseBtn = value; }
    }
}
