/*
 * Opens the room screen and its duty popup. The constructor listens for "setGirlOnDuty" and
 * preloads prefabs. Init gathers business objects and system tables, then loads RoomView; its
 * callback passes all of them to UIRoomView, with delegates for opening the duty popup and showing
 * rewards. Opening the popup removes every Live2D model, and closing it without a choice adds the
 * selected girl's model back. A "setGirlOnDuty" notice closes both the room and the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomModule : BaseModule
{
    private UIRoomView _uiRoomView;
    private UIDuty _uiDuty;
    private GirlBusinessObject _girlBusinessObject;
    private ItemBusinessObject _itemBusinessObject;
    private TaskBusinessObject _taskBusinessObject;
    private Dictionary<int, ItemData> _itemDatas;
    private Dictionary<int, RoleData> _roleDatas;
    private Dictionary<int, PropbaseData> _propbaseDatas;
    private Dictionary<int, LikeabilityData> _likeabilityDatas;
    private Dictionary<int, EventData> _eventDatas;
    private Dictionary<int, BattlesceneData> _battlesceneDatas;
    private Dictionary<int, DutyData> _dutyDatas;
    private Dictionary<int, ClothesData> _clothDatas;

    public RoomModule(CommandChannel channel)
        : base(channel)
    {
        _channel.AddDataListener("setGirlOnDuty", SetGirlOnDuty);
        StartPreLoad(new string[] { "RoomView", "UIDuty", "GiftItem", "HONGXIN", "ClosetPanel", "ClothItem", "FastDuty", "LikeAbilityPanel", "LikeItem"});
    }

    public override void Init()
    {
        _girlBusinessObject = (GirlBusinessObject)_channel.PostCommand("getBusiness", "girl");
        _itemBusinessObject = (ItemBusinessObject)_channel.PostCommand("getBusiness", "item");
        _taskBusinessObject = (TaskBusinessObject)_channel.PostCommand("getBusiness", "task");

        _itemDatas = (Dictionary<int, ItemData>)_channel.PostCommand("getSystemDataList", 30);
        _likeabilityDatas = (Dictionary<int, LikeabilityData>)_channel.PostCommand("getSystemDataList", 32);
        _roleDatas = (Dictionary<int, RoleData>)_channel.PostCommand("getSystemDataList", 58);
        _propbaseDatas = (Dictionary<int, PropbaseData>)_channel.PostCommand("getSystemDataList", 49);
        _eventDatas = (Dictionary<int, EventData>)_channel.PostCommand("getSystemDataList", 21);
        _battlesceneDatas = (Dictionary<int, BattlesceneData>)_channel.PostCommand("getSystemDataList", 4);
        _dutyDatas = (Dictionary<int, DutyData>)_channel.PostCommand("getSystemDataList", 17);
        _clothDatas = (Dictionary<int, ClothesData>)_channel.PostCommand("getSystemDataList", 11);

        // The view gets its data only in PrefabLoadComplete, so nothing may use _uiRoomView before
        // that callback has run.
        AddChild("RoomView", PrefabLoadComplete, LayerType.LAYER_UI);
    }

    public override void Destroy()
    {
        _channel.RemoveDataListener("setGirlOnDuty", SetGirlOnDuty);
        GameObject.DestroyObject(_uiRoomView.gameObject);
    }

    void PrefabLoadComplete(GameObject obj)
    {
        _uiRoomView = obj.GetComponent<UIRoomView>();
        _uiRoomView.girlBusinessObject = _girlBusinessObject;
        _uiRoomView.itemBusinessObject = _itemBusinessObject;
        _uiRoomView.taskBusinessObject = _taskBusinessObject;

        _uiRoomView.itemDatas = _itemDatas;
        _uiRoomView.roleDatas = _roleDatas;
        _uiRoomView.clothDatas = _clothDatas;
        _uiRoomView.propbaseDatas = _propbaseDatas;
        _uiRoomView.likeabilityDatas = _likeabilityDatas;
        _uiRoomView.eventDatas = _eventDatas;
        _uiRoomView.battlesceneDatas = _battlesceneDatas;

        _uiRoomView.channel = _channel;
        _uiRoomView.loadUIDuty = LoadUIDuty;
        _uiRoomView.floatAward = FloatAward;

        // Sent only after the view holds all its data and delegates.
        channel.Notify("openModuleEnd");
    }

    void LoadUIDuty()
    {
        // Models are removed before the popup loads; UIDuty's close button calls AddLive2D to
        // bring the girl back.
        channel.PostCommand("removeAllLive2D");
        AddChild("UIDuty", LoadDutyPrefabComplete, LayerType.LAYER_UI);
    }

    void LoadDutyPrefabComplete(GameObject obj)
    {
        _uiDuty = obj.GetComponent<UIDuty>();
        // The zero-based room index becomes a one-based girl ID, which UIDuty uses to pick its
        // icons. It must be set before InitView.
        _uiDuty.currentSelectGirlID = _girlBusinessObject.currentSelectRoomIndex + 1;
        _uiDuty.dutyDatas = _dutyDatas;
        _uiDuty.addLive2D = AddLive2D;
        _uiDuty.setDutyGirl = SetDutyGirl;
        _uiDuty.channel = channel;
        _uiDuty.InitView();
    }

    /// <summary>
    /// 添加live2d
    /// </summary>
    void AddLive2D()
    {
        string clothID = _girlBusinessObject.GetCurrentClothById(_girlBusinessObject.currentSelectRoomIndex + 1);
        float live2dScale = 0.11f;
        // The third room (index 2) uses a smaller scale, 0.08 instead of 0.11.
        if (_girlBusinessObject.currentSelectRoomIndex == 2)
        {
            live2dScale = 0.08f;
        }
        // Arguments go as one object array: girl ID, 0.05, the scale, and the girl's current
        // outfit ID string.
        channel.PostCommand("createLive2D", new object[] { _girlBusinessObject.currentSelectRoomIndex + 1, 0.05, live2dScale, clothID });
    }

    void SetDutyGirl(int dutyID)
    {
        _channel.Net.HTTP_SET_GIRL_ON_DUTY(_girlBusinessObject.currentSelectRoomIndex + 1, dutyID);
    }

    /// <summary>
    /// 浮动奖励
    /// </summary>
    void FloatAward()
    {
        // The reward comes from the duty type stored on the girl business object, and a missing
        // key throws. Affection is shown before gold.
        DutyData dutyData = _dutyDatas[_girlBusinessObject.dutyTypeID];
        string goldAwardstr = GameTools.ToLanguage("金币") + "+" + dutyData.coin;
        string goodAwardstr = GameTools.ToLanguage("好感度") + "+" + dutyData.good;
        FloatPanelManager.Instance.Show(goodAwardstr);
        FloatPanelManager.Instance.Show(goldAwardstr);
    }

    object SetGirlOnDuty(params object[] values)
    {
        // Any "setGirlOnDuty" notice closes the room, whatever values it carries.
        CloseRoomMoudle();
        return null;
    }

    void CloseRoomMoudle()
    {
        // The room view closes first. The duty popup is destroyed only if it still exists, since
        // Unity treats a destroyed component as false.
        _uiRoomView.OnClickRoomBackBtn(null);
        if (_uiDuty)
        {
            GameObject.DestroyObject(_uiDuty.gameObject);
        }
    }
}
