using System.Threading;
using UnityEngine;
using Xunit;

public class FriendTests
{
    const string Friend = "UI Root/Camera/uiLayer/FriendPanel";
    /// <summary>
    /// Both suffixes are appended to Friend: the two lists hang under the one friend panel, each in
    /// its own sub-tab.
    /// </summary>
    const string MyList = "/MyFriend/Scroll View/MyFriendGridList", RequestList = "/CheckFriend/Scroll View/CheckFriendGridList";

    [Fact]
    public void TheFriendTabListsTheFriendsAndOpensAFriendsRoom()
    {
        Play.LogIn();
        // Entered from the dev tab, whose girl must not stay.
        Thread.Sleep(450);
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_dev");
        EngineLoop.Run(1);
        // The second sleep keeps the friend tap from falling within 400 ms of the dev tap.
        Thread.Sleep(450);
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_friend");
        EngineLoop.Run(1);
        Assert.Equal("10001", Play.Label(Friend + "/MyID"));
        // The dev tab's Live2D model must be gone once the friend panel shows, so the Live2D
        // camera holds no children.
        Assert.Equal(0, GameObject.Find("UI Root/Live2DCamera").transform.childCount);
        Transform friends = GameObject.Find(Friend + MyList).transform;
        Assert.Equal(2, friends.childCount);
        Assert.Equal("Alice", friends.GetChild(0).Find("lbl_name").GetComponent<UILabel>().text);
        Assert.Equal("Rank.20", friends.GetChild(0).Find("lbl_rank").GetComponent<UILabel>().text);
        Assert.Equal("Bob", friends.GetChild(1).Find("lbl_name").GetComponent<UILabel>().text);
        // The requests sit in their own tab, hidden beside the friends.
        Assert.Null(GameObject.Find(Friend + RequestList));

        // The path finds the first FriendItem, which the asserts above show as Alice, so her room
        // opens and the friend panel closes.
        Play.Tap(Friend + MyList + "/FriendItem");
        EngineLoop.Run(1);
        Assert.Equal("Alice", Play.Label("UI Root/Camera/uiLayer/ShowFriendView/lbl_friendName"));
        Assert.Equal("Rank.20", Play.Label("UI Root/Camera/uiLayer/ShowFriendView/lbl_friendRank"));
        Assert.Equal("2550", Play.Label("UI Root/Camera/uiLayer/ShowFriendView/lbl_hpRight"));
        Assert.Null(GameObject.Find(Friend));
    }

    [Fact]
    public void ASearchedPlayerIsAskedAndAPendingRequestIsAccepted()
    {
        Play.LogIn();
        Thread.Sleep(450);
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_friend");
        EngineLoop.Run(1);
        GameUserBusinessObject user = (GameUserBusinessObject)ioo.gameManager.channel.PostCommand("getBusiness", "user");
        Play.Tap(Friend + "/ButtonBarBtns/1");
        // An id typed with letters is refused before any request, as an empty one is.
        RalriBex.ArmorGirl.Protocol.RequestDataPack before = user.cacheRequestData;
        GameObject.Find(Friend + "/InputTxt").GetComponent<UIInput>().value = "10006a";
        Play.Tap(Friend + "/BtnApply");
        Assert.Equal("Type a player ID first.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        // The same reference as before shows that no request was built.
        Assert.Same(before, user.cacheRequestData);
        Play.Tap("UI Root/Camera/alertLayer/Alert/btn_submit");
        // Once the alert is submitted, a digits-only id passes, and the search reply brings the
        // confirm dialog naming Carol.
        GameObject.Find(Friend + "/InputTxt").GetComponent<UIInput>().value = "10006";
        Play.Tap(Friend + "/BtnApply");
        EngineLoop.Run(1);
        Assert.Equal("Carol", Play.Label("UI Root/Camera/uiLayer/FriendConfirm/lbl_name"));
        Play.Tap("UI Root/Camera/uiLayer/FriendConfirm/btn_ok");
        EngineLoop.Run(1);
        Assert.Equal("add_newfriend", user.cacheRequestData.op);
        Assert.Equal(10006, user.cacheRequestData.friendID);
        Assert.Equal("Friend request sent.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));

        // Tab 2 shows the requests and hides the friends list, so GameObject.Find no longer finds
        // it.
        Play.Tap(Friend + "/ButtonBarBtns/2");
        Assert.Null(GameObject.Find(Friend + MyList));
        // Accepting the first pending request, id 10004, sends apply_newfriend. Its reply empties
        // the request list and adds Dave as the third friend, after Alice and Bob.
        Play.Tap(Friend + RequestList + "/FriendItem");
        EngineLoop.Run(1);
        Assert.Equal("apply_newfriend", user.cacheRequestData.op);
        Assert.Equal(10004, user.cacheRequestData.friendID);
        Assert.Equal(0, GameObject.Find(Friend + RequestList).transform.childCount);
        Play.Tap(Friend + "/ButtonBarBtns/0");
        Transform friends = GameObject.Find(Friend + MyList).transform;
        Assert.Equal("Dave", friends.GetChild(2).Find("lbl_name").GetComponent<UILabel>().text);
    }
}
