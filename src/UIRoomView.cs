using System;
using System.Collections.Generic;
using UnityEngine;
using RalriBex.ArmorGirl.Protocol;

/// <summary>
/// View of a girl's room (RoomView): her name and affection, and the buttons to the duty picker,
/// the closet (ClosetPanel with her ClothItems), the affection panel (LikeAbilityPanel) and back
/// to the rooms, and her presents: one dragged onto her is given. The girl is the one of the selected
/// room (index 0 = girl 1). RoomModule hands it the business objects, the tables and the duty and
/// award callbacks.
/// </summary>
public class UIRoomView : BaseMono
{
    public GameObject RoomBackBtn;
    public GameObject DutyBtn;
    public GameObject ClosetBtn;
    public GameObject LikeAbilityBtn;
    public UILabel GirlName;
    public UIRoomProgressBar LikeProgressBar;
    public GameObject GiftGrid;
    public BoxCollider GirlArea;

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
    private GameObject _heart;

    // Presents are the items of type 6: the bag leaves them out of its list, the room offers them.
    const int PRESENT = 6;

    void Start()
    {
        _girlID = girlBusinessObject.currentSelectRoomIndex + 1;
        ProtoUserGirl girl = girlBusinessObject.GetGirlById(_girlID);

        GirlName.text = roleDatas[_girlID].name;
        ShowLike();
        CreateGiftItems();

        // As the duty picker puts her back: the third girl's model is drawn smaller.
        channel.PostCommand("createLive2D", _girlID, 0.05, _girlID == 3 ? 0.08f : 0.11f, girlBusinessObject.GetCurrentClothById(_girlID));

        // The reward of a duty that has ended shows when her room opens, and is collected: the
        // reply sets her free.
        if (girl.dutyStatus == ProtoDutyStatus.Finish)
        {
            floatAward();
            channel.Net.HTTP_GET_DUTY_AWARD(_girlID);
        }

        channel.AddDataListener("create_cloth_items", CreateClothItems);
        channel.AddDataListener("close_closet", CloseCloset);
        channel.AddDataListener("usePresentNotify", UsePresentNotify);

        UIEventListener.Get(RoomBackBtn).onClick = OnClickRoomBackBtn;
        UIEventListener.Get(DutyBtn).onClick = OnClickDutyBtn;
        UIEventListener.Get(ClosetBtn).onClick = OnClickClosetBtn;
        UIEventListener.Get(LikeAbilityBtn).onClick = OnClickLikeAbilityBtn;
    }

    void ShowLike()
    {
        ProtoUserGirl girl = girlBusinessObject.GetGirlById(_girlID);
        // Affection rows are keyed level + (girl - 1) * 100, as in the affection panel.
        LikeabilityData likeabilityData = likeabilityDatas[girl.favorLevel + (_girlID - 1) * 100];
        RoomProgressBarInfo info = new RoomProgressBarInfo();
        info.iconName = likeabilityData.iconID;
        info.levelTxt = likeabilityData.name;
        info.totalValue = likeabilityData.needexp;
        info.currentValue = girl.favorExperience;
        LikeProgressBar.roomProgressBarInfo = info;
        LikeProgressBar.Init();
    }

    /// <summary>
    /// One GiftItem per present that the player has at least one of, in the item table's order.
    /// </summary>
    void CreateGiftItems()
    {
        while (GiftGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(GiftGrid.transform.GetChild(0));
        }
        foreach (ItemData itemData in itemDatas.Values)
        {
            ProtoUserItem userItem = itemBusinessObject.GetItemByID(itemData.id);
            if (itemData.type != PRESENT || userItem == null || userItem.stackNum <= 0)
            {
                continue;
            }
            // No row of the item, role or likeability tables names the presents a girl likes, so
            // isLike stays false.
            GiftItemInfo info = new GiftItemInfo();
            info.itemInfo = ItemInfo.GetItemInfo(channel, itemData.id);
            info.itemCount = userItem.stackNum;
            UIGiftItem giftItem = AddChild(GiftGrid, "GiftItem").GetComponent<UIGiftItem>();
            giftItem.giftItemInfo = info;
            giftItem.itemDragEndFun = OnGiftDragEnd;
            giftItem.Init();
        }
        GiftGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// A present let go over the girl is given to her; either way it goes back into the list.
    /// </summary>
    void OnGiftDragEnd(GiftItemInfo info, Vector3 pos)
    {
        Bounds girlBounds = GirlArea.bounds;
        pos.z = girlBounds.center.z;
        CreateGiftItems();
        if (girlBounds.Contains(pos))
        {
            channel.Net.HTTP_USE_GIRL_PRESENT(_girlID, info.itemInfo.ID);
        }
    }

    /// <summary>
    /// The use_girl_present reply is in: her affection and the presents' counts as it says, and the
    /// hearts over her.
    /// </summary>
    object UsePresentNotify(object[] values)
    {
        ShowLike();
        CreateGiftItems();
        if (_heart == null)
        {
            _heart = AddChild(GirlArea.gameObject, "HONGXIN");
        }
        // The effect plays each time it is shown.
        NGUITools.SetActive(_heart, false);
        NGUITools.SetActive(_heart, true);
        return null;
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
        channel.RemoveDataListener("usePresentNotify", UsePresentNotify);
    }
}
