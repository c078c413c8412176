using System.Diagnostics;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
using Xunit;

public class GirlRoomTests
{
    const string Girls = "UI Root/Camera/uiLayer/MainGirls/";
    const string Room = "UI Root/Camera/uiLayer/RoomView/";
    const string Duty = "UI Root/Camera/uiLayer/UIDuty/";

    // From the hall to the first girl's room.
    static void EnterTheFirstGirlsRoom()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_armgrils");
        EngineLoop.Run(2);
        Play.Tap(Girls + "EnterRoomButtons/0");
        EngineLoop.Run(2);
    }

    // The first girl's room, then her first duty: the room closes and the rooms screen shows her
    // duty running.
    static void PutTheFirstGirlOnDuty()
    {
        EnterTheFirstGirlsRoom();
        Play.Tap(Room + "DutyBtn");
        EngineLoop.Run(1);
        Play.Tap(Duty + "DutyButtons/0");
        EngineLoop.Run(3);
    }

    [Fact]
    public void TheGirlsRoomOffersHerDutiesAndADutyRunsOnTheRoomsScreen()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_armgrils");
        EngineLoop.Run(2);
        Assert.Null(GameObject.Find(Girls + "dutyings/0"));
        // No girl has finished a duty: the screen shows no completion flag.
        foreach (Transform flag in GameObject.Find(Girls + "CompleteFlags").transform)
            Assert.False(flag.gameObject.activeSelf);
        Play.Tap(Girls + "EnterRoomButtons/0");
        EngineLoop.Run(2);
        Assert.Equal("Nio", Play.Label(Room + "GirlName"));
        Assert.Equal("20/100", Play.Label(Room + "LikeProgressBar/TxtProgress"));

        Play.Tap(Room + "DutyBtn");
        EngineLoop.Run(1);
        Assert.Equal("bg_AG01_p15m", GameObject.Find(Duty + "DutyIcons/0").GetComponent<UISprite>().spriteName);
        Assert.Equal("+5", Play.Label(Duty + "GoodFeelingTexts/0"));
        Assert.Equal("+9000", Play.Label(Duty + "CoinTexts/3"));

        // The set_girl_on_duty reply puts her on a 900 s duty; the room closes to the rooms screen.
        Play.Tap(Duty + "DutyButtons/0");
        EngineLoop.Run(3);
        Assert.Null(GameObject.Find(Room));
        Assert.Null(GameObject.Find(Duty));
        Assert.StartsWith("00:14:5", Play.Label(Girls + "dutyings/0/Time"));
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/ViewMain"));
    }

    [Fact]
    public void APresentDraggedOntoTheGirlIsGivenAndTheReplySetsHerAffectionAndItsCount()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_armgrils");
        EngineLoop.Run(2);
        Play.Tap(Girls + "EnterRoomButtons/0");
        EngineLoop.Run(2);
        // state.json's bag: 3 roses, 5 chocolate boxes and no music box, which is not offered.
        Transform gifts = GameObject.Find(Room + "GiftGrid").transform;
        Assert.Equal(2, gifts.childCount);
        Assert.Equal("Rose Bouquet", gifts.GetChild(0).Find("ItemName").GetComponent<UILabel>().text);
        Assert.Equal("X3", gifts.GetChild(0).Find("ItemCount").GetComponent<UILabel>().text);
        Assert.Equal("X5", gifts.GetChild(1).Find("ItemCount").GetComponent<UILabel>().text);

        // Let go beside her, the roses go back unsent; onto her, the use_girl_present reply gives
        // her 50 affection and leaves 2 roses.
        UICamera.Drag(GameObject.Find(Room + "GiftGrid/GiftItem/GiftSprite"), GameObject.Find(Room + "DutyBtn"));
        EngineLoop.Run(1);
        Assert.Equal("20/100", Play.Label(Room + "LikeProgressBar/TxtProgress"));
        UICamera.Drag(GameObject.Find(Room + "GiftGrid/GiftItem/GiftSprite"), GameObject.Find(Room + "GirlArea"));
        EngineLoop.Run(1);
        Assert.Equal("50/100", Play.Label(Room + "LikeProgressBar/TxtProgress"));
        Assert.Equal("X2", Play.Label(Room + "GiftGrid/GiftItem/ItemCount"));
    }

    // The closet opens with its buy dialog hidden; the locked Festival Dress shows it with both
    // prices, and the crystal buy sends the dress with the crystal kind (type1).
    [Fact]
    public void TheClosetsBuyDialogShowsOnlyForALockedOutfitAndBuysIt()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_armgrils");
        EngineLoop.Run(2);
        Play.Tap(Girls + "EnterRoomButtons/0");
        EngineLoop.Run(2);
        Play.Tap(Room + "ClosetBtn");
        EngineLoop.Run(1);
        string closet = Room + "ClosetPanel/closet/";
        Assert.Null(GameObject.Find(closet + "BuyClothManu"));
        UICamera.Click(GameObject.Find(closet + "ClothGrid").transform.GetChild(2).Find("ClothItem/spr_clothbg").gameObject);
        Assert.Equal("200", Play.Label(closet + "BuyClothManu/lbl_pricedia"));
        Assert.Equal("50", Play.Label(closet + "BuyClothManu/lbl_pricespe"));
        Play.Tap(closet + "BuyClothManu/btn_Diabuy");
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        Assert.Equal("buy_clothes", user.cacheRequestData.op);
        Assert.Equal(100003, user.cacheRequestData.clothesId);
        Assert.Equal(1, user.cacheRequestData.typeID);
    }

    [Fact]
    public void ASpeedUpDearerThanTheCrystalsIsRefusedAndSendsNothing()
    {
        PutTheFirstGirlOnDuty();
        // Her room is on duty, so it opens the speed-up dialog; tier 4 costs 500 of 300 crystal.
        Play.Tap(Girls + "EnterRoomButtons/0");
        EngineLoop.Run(1);
        Play.Tap(Girls + "FastDuty/btn_fast4");
        EngineLoop.Run(1);
        Assert.Equal("Not enough diamonds.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        Assert.NotNull(GameObject.Find(Girls + "FastDuty"));
        Assert.NotNull(GameObject.Find(Girls + "dutyings/0"));
        Assert.Null(GameObject.Find(Girls + "CompleteFlags/0"));
    }

    // A speed-up (10 crystal) finishes her duty; her room floats the award and collects it: the
    // reply sets her free with the coin and affection. Her next visit collects nothing.
    [Fact]
    public void AFinishedGirlsRoomCollectsHerAwardOnce()
    {
        PutTheFirstGirlOnDuty();
        Play.Tap(Girls + "EnterRoomButtons/0");
        EngineLoop.Run(1);
        Play.Tap(Girls + "FastDuty/btn_fast1");
        EngineLoop.Run(1);
        Assert.NotNull(GameObject.Find(Girls + "CompleteFlags/0"));
        Play.Tap(Girls + "EnterRoomButtons/0");
        EngineLoop.Run(1);
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        Assert.Equal("get_duty_award", user.cacheRequestData.op);
        Assert.Equal(1, user.cacheRequestData.girlID);
        GirlBusinessObject girls = (GirlBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "girl");
        Assert.Equal(ProtoDutyStatus.Free, girls.GetGirlById(1).dutyStatus);
        Assert.Equal(25, girls.GetGirlById(1).favorExperience);
        Assert.Equal(12500, user.gameUserProto.coin);

        Play.Tap(Room + "RoomBackBtn");
        EngineLoop.Run(2);
        Play.Tap(Girls + "EnterRoomButtons/0");
        EngineLoop.Run(1);
        Assert.Equal("enter_room", user.cacheRequestData.op);
        Assert.NotNull(GameObject.Find(Room));
    }

    // With no locked supporter's pieces full (Rena has 4 of 10), the rooms screen shows no unlock flag.
    [Fact]
    public void TheRoomsScreenShowsNoUnlockFlagWhileNoSupporterHasHerPieces()
    {
        Process server = Play.LogInWith("{\"player\": {\"supporters\": [{\"supporterId\": 1, \"pieceCount\": 5, \"unlocked\": true}, {\"supporterId\": 2, \"pieceCount\": 4}, {\"supporterId\": 3, \"pieceCount\": 3}]}}");
        try
        {
            Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_armgrils");
            EngineLoop.Run(2);
            Assert.NotNull(GameObject.Find(Girls + "btn_ToSupportGirls"));
            Assert.Null(GameObject.Find(Girls + "supportCanClearFlag"));
        }
        finally
        {
            Play.Stop(server);
        }
    }

    // Her room floats the award of her own finished one-hour duty, not of the eight-hour duty
    // that the second girl, read after her, is still on.
    [Fact]
    public void AFinishedGirlsRoomFloatsHerOwnDutysAward()
    {
        Process server = Play.LogInWith("{\"player\": {\"girls\": [{\"girlID\": 1, \"status\": 1, \"level\": 5, \"outfit\": 20000001, \"addons\": 30000001, \"favorLevel\": 1, \"dutyStatus\": 2, \"dutyTypeID\": 2}, {\"girlID\": 2, \"level\": 3, \"outfit\": 20000301, \"addons\": 30000101, \"favorLevel\": 1, \"dutyStatus\": 1, \"dutyTypeID\": 4}]}}");
        try
        {
            Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_armgrils");
            EngineLoop.Run(2);
            Play.Tap(Girls + "EnterRoomButtons/0");
            EngineLoop.Run(1);
            Assert.Equal("好感度+15", Play.Label("UI Root/Camera/uiLayer/FloatPanel/Content"));
            EngineLoop.Run(2);
            Assert.Equal("金币+1500", Play.Label("UI Root/Camera/uiLayer/FloatPanel/Content"));
        }
        finally
        {
            Play.Stop(server);
        }
    }

    // A level with no bonus between two that have one gets no row, and the next bonus keeps the
    // label of its own level.
    [Fact]
    public void TheAffectionListLabelsEachBonusWithItsOwnLevel()
    {
        EnterTheFirstGirlsRoom();
        ((LikeabilityData)ioo.gameManager.channel.PostCommand("getSystemData", 32, 3)).propBonus = "0,0";
        Play.Tap(Room + "LikeAbilityBtn");
        EngineLoop.Run(1);
        Transform second = GameObject.Find(Room + "LikeAbilityPanel/likegrid").transform.GetChild(1);
        Assert.Equal("[808080]等级4[-]", second.Find("lbl_likelvl").GetComponent<UILabel>().text);
        Assert.Equal("[808080]Girl attack +[-][808080]2%[-]", second.Find("lbl_likeprop").GetComponent<UILabel>().text);
    }
}
