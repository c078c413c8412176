/*
 * Runs the hangar screen module. The constructor looks up the girl, task and supporter business
 * objects over the command channel, reads the open flag for id 201 and starts preloading two
 * prefabs. Init shows a loading indicator and adds the MainGirls prefab with InitPanel as its
 * callback; InitPanel wires up the panel, creates a Live2D model, sets the red points and the
 * supporter flag, and sends a room info request. The reply arrives through the roomInfoBack
 * listener. Button clicks swap this module for the equip setting, support or room module, and
 * Destroy removes the three data listeners, the Live2D models and the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;
using System.Linq;

/// <summary>
/// 机库站台
/// </summary>
public class MainGirlsModule : BaseModule
{
    private GameObject _mainGirls;

    private MainGirls _uiMainGirls;

    private GirlBusinessObject _girlArray;
    private TaskBusinessObject _taskBusinessObj;
    private SupporterBusinessObject _supportBusinessObject;
  
    private bool _isOpen; 

    private Dictionary<int, ProtoUserGirl> _ownGirls = new Dictionary<int, ProtoUserGirl>();

    public MainGirlsModule(CommandChannel c)
        : base(c)
    {
        _girlArray = (GirlBusinessObject)channel.PostCommand("getBusiness", "girl");

        _taskBusinessObj = (TaskBusinessObject)channel.PostCommand("getBusiness", "task");

        _supportBusinessObject = (SupporterBusinessObject)channel.PostCommand("getBusiness", "supporter");

        _isOpen = (bool)channel.PostCommand("GetButtonIsOpen", 201);

        StartPreLoad(new[] {"MainGirls", "FastDuty"});
    }

    public override void Init()
    {
        channel.Notify("showResLoading");
        AddChild("MainGirls", InitPanel, LayerType.LAYER_UI);

        // RoomInfoBack dereferences _uiMainGirls, which is only assigned in InitPanel.
        _channel.AddDataListener("roomInfoBack", RoomInfoBack);
    }

    private void RequestRoomInfo()
    {
        _channel.Net.HTTP_ENTER_ROOM(0, 0);
    }

    private void InitPanel(GameObject go)
    {
        // Filled first because _ownGirls is handed to the view further down.
        ConfigeGirlRoomsData();

        channel.AddDataListener("supporter_notify", OnSupportRefresh);
        channel.Notify("backGroundChanger", "bg_main");

        _mainGirls = go;
        _uiMainGirls = go.GetComponent<MainGirls>();

        channel.PostCommand("removeAllLive2D");

        // Takes the first on-duty girl in dictionary key order; with none, index stays −1 and the
        // Live2D model is created with −1 and no costume.
        var hasGirlInDutyId = _girlArray.girlsDutyStatue.Keys.ToList();
        int index = -1;
        for (int i = 0; i < hasGirlInDutyId.Count; i++)
        {
            if (_girlArray.girlsDutyStatue[hasGirlInDutyId[i]] == ProtoDutyStatus.OnDuty)
            {
                index = hasGirlInDutyId[i];
                break;
            }
        }

        if (index != -1)
        {
            string costume = _girlArray.GetCurrentClothById(index);
            channel.PostCommand("createLive2D", index, 1, 0.11f, costume);
        }
        else
        { 
            channel.PostCommand("createLive2D", -1, 1, 0.11f);
        }

        AddClickEvent();
        channel.Notify("openModuleEnd");
        channel.Notify("hideResLoading");

        _uiMainGirls.isOpen = _isOpen;
        // The view receives the shared girl dictionary and business object, and
        // MainGirlsClickRoomSelect as its room selection callback.
        _uiMainGirls.ownGirls = _ownGirls;
        _uiMainGirls.girlBusinessObject = _girlArray;
        _uiMainGirls.channel = channel;
        _uiMainGirls.selectGirlRoom = MainGirlsClickRoomSelect;

        OnRefreshRedPoint();
        _uiMainGirls.ConfigSelectRoomView();        

        SupportHaveCanClear(); 

        RequestRoomInfo();
    }

    private object OnSupportRefresh(object[] values)
    {
        SupportHaveCanClear();

        return null;
    }

    private object RoomInfoBack(object[] values)
    {
        _uiMainGirls.SetRoomData();

        return null;
    }

    private void SupportHaveCanClear()
    {
        var idList = _supportBusinessObject.GetSupporterIDs();

        for (int i = 0; i < idList.Count; i++)
        {
            var supporterData = _supportBusinessObject.GetSupporterByID(idList[i]);

            var number = ((SupportData)channel.PostCommand("getSystemData", DATA_GROUP.SUPPORT, supporterData.supporterId)).number;

            // The flag shows as soon as one supporter has enough pieces but is still locked, and
            // the method returns there. A supporter with enough pieces that is already unlocked
            // hides the flag and the loop continues; if no supporter has enough pieces, the flag
            // keeps its previous state. Example: a pieceCount of 10 against a number of 10 while
            // locked shows the flag.
            if (supporterData.pieceCount >= number)
            {
                if (!supporterData.unlocked)
                {
                    _uiMainGirls.supportCanClearFlag.gameObject.SetActive(true);

                    return;
                }

                _uiMainGirls.supportCanClearFlag.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 配置拥有的女孩信息
    /// </summary>
    private void ConfigeGirlRoomsData()
    {
        // Rebuilt from scratch on each panel init; a repeated girl id replaces the earlier entry,
        // so the last one wins.
        _ownGirls.Clear();

        var idList = _girlArray.GetGirlIDs();
        ProtoUserGirl lastOneGirl;

        for (int i = 0; i < idList.Count; i++)
        {
            lastOneGirl = _girlArray.GetGirlById(idList[i]);

            if (_ownGirls.Keys.Contains(lastOneGirl.girlID))
            {
                _ownGirls.Remove(lastOneGirl.girlID);
            }

            _ownGirls.Add(lastOneGirl.girlID, lastOneGirl);
        }
    }


    private void OnRefreshRedPoint()
    {
        // Girl ids 1 to 3 map to redPoints[0] to redPoints[2]; a red point shows when that girl
        // has any room task.
        for (int i = 1; i < 4; i++)
        {
            var list = _taskBusinessObj.GetRoomTaskByGirlID(i);

            _uiMainGirls.redPoints[i-1].SetActive(list.Count > 0 ? true : false);
        }
    }

    /// <summary>
    /// 添加按钮事件
    /// </summary>
    private void AddClickEvent()
    {
        UIEventListener.Get(_uiMainGirls.btn_ToEquipSetting).onClick += MainGirlsClickEquipSetting;
        UIEventListener.Get(_uiMainGirls.btn_ToSupportGirls).onClick += MainGirlsClickSupportGirls;

        // 判断是否被ban
        GameUserBusinessObject gameUserBusinessObject = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        // The support button shows only when the user's banlist does not contain 2.
        if (!gameUserBusinessObject.banlist.Contains(2))
        {
            _uiMainGirls.btn_ToSupportGirls.SetActive(true);
        }
        else
        {
            _uiMainGirls.btn_ToSupportGirls.SetActive(false);
        }

        // Registered here, so task updates refresh the red points until Destroy removes the
        // listener.
        channel.AddDataListener("tasks_notify", TaskRefresh);
    }


    private object TaskRefresh(params object[] values)
    {
        OnRefreshRedPoint();

        return null;
    }

    private void MainGirlsClickEquipSetting(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1f);
        // The next module is added before this one is removed.
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_EQUIP_SETTING);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_MAINGIRLS);
    }

    private void MainGirlsClickSupportGirls(GameObject go)
    {
        SoundManager.PlaySound(4132, null, 1f);
        channel.Notify("openModuleEnd");
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_SUPPORT_GIRLS);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_MAINGIRLS); 
    }

    private void MainGirlsClickRoomSelect(int currentSelectRoomIndex)
    {
        SoundManager.PlaySound(4132, null, 1f);

        // The chosen room index is stored on the shared girl business object even when _isOpen is
        // false; the module switch happens only when it is true.
        _girlArray.currentSelectRoomIndex = currentSelectRoomIndex; 

        if (_isOpen)
        {
            channel.PostCommand("moduleAdd", ModuleConst.MODULE_ROOM);
            channel.PostCommand("moduleRemove", ModuleConst.MODULE_MAINGIRLS);
            channel.Notify("HideMain", true);            
        } 
    }
     
    public override void Destroy()
    {
        // Removes every listener added in Init, InitPanel and AddClickEvent, then the Live2D
        // models and the panel object.
        channel.RemoveDataListener("tasks_notify", TaskRefresh);
        channel.RemoveDataListener("supporter_notify", OnSupportRefresh);
        channel.RemoveDataListener("roomInfoBack", RoomInfoBack);

        channel.PostCommand("removeAllLive2D");

        GameObject.DestroyObject(_mainGirls);
    }
}
