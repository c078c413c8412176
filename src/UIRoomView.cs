using System;
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// View of a girl's room (RoomView): her name and affection, and the buttons to the duty picker,
/// the closet (ClosetPanel with her ClothItems), the affection panel (LikeAbilityPanel) and back
/// to the rooms. The girl is the one of the selected room (index 0 = girl 1). RoomModule hands it
/// the business objects, the tables and the duty and award callbacks.
/// </summary>
public class UIRoomView : BaseMono
{
    public GameObject RoomBackBtn;
    public GameObject DutyBtn;
    public GameObject ClosetBtn;
    public GameObject LikeAbilityBtn;
    public UILabel GirlName;
    public UIRoomProgressBar LikeProgressBar;

    public CommandChannel channel;
    public GirlBusinessObject girlBusinessObject;
    public ItemBusinessObject itemBusinessObject;
    public TaskBusinessObject taskBusinessObject;
    public Dictionary<int, ItemData> itemDatas;
    public Dictionary<int, RoleData> roleDatas;
    public Dictionary<int, ClothesData> clothDatas;
    public Dictionary<int, PropbaseData> propbaseDatas;
    public Dictionary<int, LikeabilityData> likeabilityDatas;
    public Dictionary<int, EventData> eventDatas;
    public Dictionary<int, BattlesceneData> battlesceneDatas;
    public Action loadUIDuty;
    public Action floatAward;

    private int _girlID;
    private ClosetMono _closet;

    void Start()
    {
        _girlID = girlBusinessObject.currentSelectRoomIndex + 1;
        ProtoUserGirl girl = girlBusinessObject.GetGirlById(_girlID);

        GirlName.text = roleDatas[_girlID].name;
        // Affection rows are keyed level + (girl - 1) * 100, as in the affection panel.
        LikeabilityData likeabilityData = likeabilityDatas[girl.favorLevel + (_girlID - 1) * 100];
        RoomProgressBarInfo info = new RoomProgressBarInfo();
        info.iconName = likeabilityData.iconID;
        info.levelTxt = likeabilityData.name;
        info.totalValue = likeabilityData.needexp;
        info.currentValue = girl.favorExperience;
        LikeProgressBar.roomProgressBarInfo = info;
        LikeProgressBar.Init();

        // As the duty picker puts her back: the third girl's model is drawn smaller.
        channel.PostCommand("createLive2D", _girlID, 0.05, _girlID == 3 ? 0.08f : 0.11f, girlBusinessObject.GetCurrentClothById(_girlID));

        // The reward of a duty that has ended shows when her room opens.
        if (girl.dutyStatus == ProtoDutyStatus.Finish)
        {
            floatAward();
        }

        channel.AddDataListener("create_cloth_items", CreateClothItems);
        channel.AddDataListener("close_closet", CloseCloset);

        UIEventListener.Get(RoomBackBtn).onClick = OnClickRoomBackBtn;
        UIEventListener.Get(DutyBtn).onClick = OnClickDutyBtn;
        UIEventListener.Get(ClosetBtn).onClick = OnClickClosetBtn;
        UIEventListener.Get(LikeAbilityBtn).onClick = OnClickLikeAbilityBtn;
    }

    /// <summary>
    /// Back to the rooms: the girls screen comes back with the main frame.
    /// </summary>
    public void OnClickRoomBackBtn(GameObject obj)
    {
        SoundManager.PlaySound(4115);
        channel.PostCommand("removeAllLive2D");
        channel.PostCommand("moduleAdd", ModuleConst.MODULE_MAINGIRLS);
        channel.PostCommand("moduleRemove", ModuleConst.MODULE_ROOM);
        channel.Notify("HideMain", false);
    }

    void OnClickDutyBtn(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        loadUIDuty();
    }

    void OnClickClosetBtn(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        GameObject closetPanel = AddChild(gameObject, "ClosetPanel");
        _closet = closetPanel.GetComponent<ClosetMono>();
        _closet.SetChannel(channel);
        _closet.girlBusinessObject = girlBusinessObject;
        _closet.gameUserBusinessObject = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        // The girl steps aside while the closet is open; the closet moves her back when it closes.
        channel.PostCommand("moveLive2D", _girlID, 1);
        CreateClothItems(null);
    }

    /// <summary>
    /// One item per outfit of this girl in the clothes table, in the closet's grid.
    /// </summary>
    object CreateClothItems(object[] values)
    {
        foreach (ClothesData clothesData in clothDatas.Values)
        {
            if (clothesData.the != _girlID)
            {
                continue;
            }
            ClothMono clothMono = AddChild(_closet.clothgrid, "ClothItem").GetComponent<ClothMono>();
            clothMono.SetChannel(channel);
            clothMono.clothdatas = clothesData;
            clothMono.currentroomId = _girlID;
            clothMono.girlBusinessObject = girlBusinessObject;
            clothMono.Init();
        }
        _closet.clothgrid.GetComponent<UIGrid>().Reposition();
        return null;
    }

    object CloseCloset(object[] values)
    {
        _closet = null;
        return null;
    }

    void OnClickLikeAbilityBtn(GameObject obj)
    {
        SoundManager.PlaySound(4132);
        LikeAbilityMono likeAbility = AddChild(gameObject, "LikeAbilityPanel").AddComponent<LikeAbilityMono>();
        likeAbility.SetChannel(channel);
        likeAbility.currentgirlid = _girlID;
    }

    void OnDestroy()
    {
        channel.RemoveDataListener("create_cloth_items", CreateClothItems);
        channel.RemoveDataListener("close_closet", CloseCloset);
    }
}
