/*
 * Drives a panel for exchanging items: it fills three list entries from the item business object's
 * schangedic, shows the player's TechnologyPoint, and handles a refresh button that needs
 * confirmation while a cooldown runs. Init must be called once with the channel. It caches the
 * business objects, registers UpdateSEquipList for "SEquipListUpdate" events and starts TickTime
 * on a one-second interval. OnDestroy unregisters both.
 */
using UnityEngine;
using System;
using Assets.Scripts.Cost;
using Assets.Scripts.Global;

class SChange : BaseMono
{
    GameObject _btnClose;
    UILabel _refreshTime;
    UILabel _resCount;
    UILabel _refreshTip;
    GameObject _btnRefresh;
    GameObject _choices;
    GameUserBusinessObject _gameUserObj;
    ItemBusinessObject _itemsObj;
    CommandChannel _channel;
    Dev _dev;
    ItemBusinessObject _itemObj;
    string refreshTipText;

    public void Init(CommandChannel channel,Dev dev)
    {
        _channel = channel;
        _dev = dev;

        _btnClose = transform.Find("btnClose").gameObject;
        UIEventListener.Get(_btnClose).onClick = (GameObject go) =>
        {
            SoundManager.PlaySound(4115, null, 1f);
            gameObject.SetActive(false);
        };

        _refreshTime = transform.Find("refreshTime").GetComponent<UILabel>();
        _refreshTip = transform.Find("refreshTip").GetComponent<UILabel>();
        _resCount = transform.Find("resCount").GetComponent<UILabel>();
        _btnRefresh = transform.Find("btnRefresh").gameObject;

        _refreshTime.text = GameTools.ToLanguage("免费刷新");
        _refreshTip.text = GameTools.ToLanguage("刷新");
        refreshTipText = (channel.PostCommand("getSystemData", new object[] { 70,33})as SysconfData).desc;
        UIEventListener.Get(_btnRefresh).onClick = (GameObject go) =>
        {
            SoundManager.PlaySound(4132, null, 1f);
            // While the cooldown is non-zero, the request goes through Alert.Show with alert 60032
            // and the refresh call as an argument. With no cooldown, the refresh request is sent
            // directly.
            if (_gameUserObj.SExchangeCountDown != TimeSpan.Zero)
            {
                Alert.Show(60032, Alert.YES | Alert.CANCEL, null, _channel.Net.HTTP_REFRESH_S_EQUIP_LIST, null, true, "确定", "取消");
            }
            else
            {
                this._channel.Net.HTTP_REFRESH_S_EQUIP_LIST();
            }
        };

        // _itemsObj must be set before the listener and the first UpdateSEquipList call, which
        // read schangedic.
        _itemsObj = channel.PostCommand("getBusiness", new object[] { "item" }) as ItemBusinessObject;
        channel.AddDataListener("SEquipListUpdate", UpdateSEquipList);
        UpdateSEquipList();
        NGUITools.SetActive(_refreshTime.gameObject,true);
        NGUITools.SetActive(_btnRefresh, true);
        _gameUserObj = channel.PostCommand("getBusiness", new object[] { "user" }) as GameUserBusinessObject;
        _itemObj = _channel.PostCommand("getBusiness", new object[] { "item" }) as ItemBusinessObject;
        UpdateSEquipList();
        // updateResCount reads _gameUserObj, so it can only run after that field is assigned.
        updateResCount();
        TimerUtil.SetInterval(TickTime, 1.0f, Mathf.Infinity, null);
    }

    /// <summary>
    /// Returns null only to match the data-listener signature. Each call looks up "grid" again.
    /// </summary>
    private object UpdateSEquipList(params object[] args)
    {
        NGUITools.SetActive(_refreshTime.gameObject, true);
        NGUITools.SetActive(_btnRefresh, true);
        _choices = transform.Find("grid").gameObject;
        int i = 0;
        foreach (var item in _itemsObj.schangedic)
        {
            // Only the first three dictionary entries fill the first three grid children; later
            // entries are skipped.
            if (i < 3)
            {
                SEquipListItem sitem = _choices.transform.GetChild(i).GetComponent<SEquipListItem>();
                // The cost, teckpt, comes from system data table 22, keyed by the item's key.
                ExchangeData data = _channel.PostCommand("getSystemData", new object[] { 22, item.Key }) as ExchangeData;
                sitem.InitItem(item.Key, data.teckpt, _channel, item.Value);
                i++;
            }
        }
        return null;
    }

    private void updateResCount()
    {
        _resCount.text = _gameUserObj.gameUserProto.TechnologyPoint.ToString();
    }

    private void TickTime()
    {
        TimeSpan expire = _gameUserObj.SExchangeCountDown;
        // A zero countdown shows the refresh button and hides the timer label.
        if (expire == TimeSpan.Zero)
        {
            NGUITools.SetActive(_btnRefresh, true);
            NGUITools.SetActive(_refreshTime.gameObject,false);
        }
        else
        {
            // Hours come from TotalHours, so they can exceed 24: one day, one hour, three minutes
            // and seven seconds shows as 25:03:07. The [fffc00] prefix is an NGUI colour tag.
            string hms = string.Format("{0:D2}:{1:D2}:{2:D2}", Mathf.FloorToInt((float)expire.TotalHours), expire.Minutes, expire.Seconds);
            _refreshTime.text = "[fffc00]" + hms;
            _refreshTip.text = refreshTipText;
        }
        // The resource count is refreshed on every tick, so point changes show within a second.
        updateResCount();
    }

    public void OnDestroy()
    {
        Dev.Channel.RemoveDataListener("SEquipListUpdate", UpdateSEquipList);
        TimerUtil.StopInterval(TickTime);
    }
}
