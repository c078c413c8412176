using System.Diagnostics;
using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
using Xunit;

public class UnionTests
{
    const string UnionButton = "UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btn_union";
    const string Union = "UI Root/Camera/uiLayer/UnionMainPanel";
    const string Search = "UI Root/Camera/uiLayer/UnionSearchPanel/";
    const string Shop = Union + "/UnionShopPanel/";

    static void OpenAsMember()
    {
        Play.LogIn();
        // The shipped player is level 5; the union opens from level 15, so a reply raises the
        // player to 16 (its level row sets the energy timer) and the home menu sets its buttons
        // again, as it does on a mail change.
        CommandChannel channel = ioo.gameManager.channel;
        GameUserBusinessObject user = (GameUserBusinessObject)channel.PostCommand("getBusiness", "user");
        ProtoGameUser raised = ProtoBuf.Serializer.DeepClone(user.gameUserProto);
        raised.level = 16;
        user.ChangeBusinessObject(raised);
        channel.Notify("mail_notify");
        Play.Tap(UnionButton);
        EngineLoop.Run(1);
    }

    [Fact]
    public void TheUnionShowsItsNameNoticeAndMembersAndADonationChangesIt()
    {
        OpenAsMember();
        Assert.Equal("Night Owls", Play.Label(Union + "/lbl_uniontitle"));
        Assert.Equal("Donate daily, fight weekly.", Play.Label(Union + "/lbl_unionlab"));
        Assert.Equal("Alice", Play.Label(Union + "/lbl_leadername"));
        Transform members = GameObject.Find(Union + "/membergrid").transform;
        string[] names = { "Tester", "Alice", "Bob" };
        Assert.Equal(names.Length, members.childCount);
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(names[i], members.GetChild(i).Find("lbl_membername").GetComponent<UILabel>().text);
        }
        // The player's own row has no buttons, nor their labels.
        Assert.DoesNotContain(members.GetChild(0).GetComponentsInChildren<UILabel>(), label => label.name == "lbl_topbtn");
        Assert.Equal("1200/3000", Play.Label(Union + "/lbl_unionexp"));

        Play.Tap(Union + "/btn_donateorallow");
        EngineLoop.Run(1);
        Assert.Equal("1/1", Play.Label(Union + "/UnionDonatePanel/lbl_doantechange"));
        Assert.Equal("1000", Play.Label(Union + "/UnionDonatePanel/donategrid/0/lbl_paydonum"));
        Play.Tap(Union + "/UnionDonatePanel/donategrid/0");
        EngineLoop.Run(1);
        Assert.Equal("1210/3000", Play.Label(Union + "/lbl_unionexp"));
        Assert.Equal("50", Play.Label(Union + "/lbl_todayblisk"));
        Assert.Equal("310/50000", Play.Label(Union + "/lbl_personunicoin"));
        Assert.Equal("0/1", Play.Label(Union + "/UnionDonatePanel/lbl_doantechange"));
    }

    [Fact]
    public void APlayerBelowLevelFifteenCannotOpenTheUnion()
    {
        Play.LogIn();
        // The button is hidden below level 15, so a tap finds nothing to press.
        Assert.Null(GameObject.Find(UnionButton));
        Play.Tap(UnionButton);
        EngineLoop.Run(1);
        Assert.Null(GameObject.Find(Union));
    }

    static void Click(Transform rows, int row, string button)
    {
        UICamera.Click(rows.GetChild(row).Find(button).gameObject);
        EngineLoop.Run(1);
    }

    // Union 2 opens shop good 2 at level 3: its buy sends nothing, nor does a second buy of good 1
    // once the reply marks it bought and takes its 100 union coin.
    [Fact]
    public void AMemberBuysAShopGoodOnceAndALockedGoodIsNotSent()
    {
        OpenAsMember();
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        Play.Tap(Union + "/btn_noteorshop");
        EngineLoop.Run(1);
        Transform goods = GameObject.Find(Shop + "shopgrid").transform;
        Assert.True(goods.GetChild(1).Find("spr_lock").gameObject.activeSelf);
        Click(goods, 1, "btn_buy");
        Assert.Equal("enter_unionshop", user.cacheRequestData.op);

        Click(goods, 0, "btn_buy");
        Assert.Equal(1, user.cacheRequestData.itemID);
        Assert.Equal("200", Play.Label(Shop + "lbl_shopunicoin"));
        Assert.True(goods.GetChild(0).Find("spr_bought").gameObject.activeSelf);
        RequestDataPack bought = user.cacheRequestData;
        Click(goods, 0, "btn_buy");
        Assert.Same(bought, user.cacheRequestData);
    }

    // A player at level 16 with no union (newcomer.json) sees the unions, their members against
    // the level's limit and the one applied to; a search by id or name narrows them, and a join
    // opens the union's page, where a shop buy's reply keeps the player's level.
    [Fact]
    public void APlayerWithoutAUnionSearchesAndJoinsOne()
    {
        Process server = Play.LogInOn("newcomer.json");
        try
        {
            Play.Tap(UnionButton);
            EngineLoop.Run(1);
            Transform rows = GameObject.Find(Search + "searchgrid").transform;
            Assert.Equal(3, rows.childCount);
            Assert.Equal("12/20", rows.GetChild(1).Find("lbl_unionmember").GetComponent<UILabel>().text);
            Assert.False(rows.GetChild(1).Find("btn_join").gameObject.activeSelf);
            Assert.True(rows.GetChild(1).Find("spr_applied").gameObject.activeSelf);
            UIInput input = GameObject.Find(Search + "input_search").GetComponent<UIInput>();
            input.value = "u3";
            Play.Tap(Search + "btn_search");
            EngineLoop.Run(1);
            Assert.Equal(1, rows.childCount);
            Assert.Equal("Night Raiders", rows.GetChild(0).Find("lbl_unionname").GetComponent<UILabel>().text);
            input.value = "Owls";
            Play.Tap(Search + "btn_search");
            EngineLoop.Run(1);
            Click(rows, 0, "btn_join");
            EngineLoop.Run(1);
            Assert.Null(GameObject.Find(Search));
            Assert.Equal("Night Owls", Play.Label(Union + "/lbl_uniontitle"));
            Play.Tap(Union + "/btn_noteorshop");
            EngineLoop.Run(1);
            Click(GameObject.Find(Shop + "shopgrid").transform, 0, "btn_buy");
            Assert.Equal("Rank.16", Play.Label("UI Root/Camera/uiLayer/ViewMain/labLevel"));
        }
        finally
        {
            Play.Stop(server);
        }
    }

    // The found panel sends the typed name; the reply's new union opens with the player at its head.
    [Fact]
    public void APlayerWithoutAUnionFoundsOne()
    {
        Process server = Play.LogInOn("newcomer.json");
        try
        {
            Play.Tap(UnionButton);
            EngineLoop.Run(1);
            Play.Tap(Search + "btn_foundunion");
            GameObject.Find(Search + "FoundUnionPanel/input_unionname").GetComponent<UIInput>().value = "Iron Wings";
            Play.Tap(Search + "FoundUnionPanel/btn_foundconfirm");
            GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
            Assert.Equal("Iron Wings", user.cacheRequestData.unionName);
            EngineLoop.Run(1);
            Assert.Null(GameObject.Find(Search));
            Assert.Equal("Iron Wings", Play.Label(Union + "/lbl_uniontitle"));
            Assert.Equal("Tester", Play.Label(Union + "/lbl_leadername"));
        }
        finally
        {
            Play.Stop(server);
        }
    }
}
