using RalriBex.ArmorGirl.Protocol;
using UnityEngine;
using Xunit;

public class UnionTests
{
    const string UnionButton = "UI Root/Camera/uiLayer/MainMenuLeft/uigrid/btn_union";
    const string Union = "UI Root/Camera/uiLayer/UnionMainPanel";

    [Fact]
    public void TheUnionShowsItsNameNoticeAndMembersAndADonationChangesIt()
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
}
