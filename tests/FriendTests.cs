using System.Threading;
using UnityEngine;
using Xunit;

public class FriendTests
{
    const string Friend = "UI Root/Camera/uiLayer/FriendPanel";

    [Fact]
    public void TheFriendTabListsTheFriendsAndOpensAFriendsRoom()
    {
        Play.LogIn();
        Thread.Sleep(450);
        Play.Tap("UI Root/Camera/uiLayer/ViewMain/btn_friend");
        EngineLoop.Run(1);
        Assert.Equal("10001", Play.Label(Friend + "/MyID"));
        Transform friends = GameObject.Find(Friend + "/MyFriendGridList").transform;
        Assert.Equal(2, friends.childCount);
        Assert.Equal("Alice", friends.GetChild(0).Find("lbl_name").GetComponent<UILabel>().text);
        Assert.Equal("Rank.20", friends.GetChild(0).Find("lbl_rank").GetComponent<UILabel>().text);
        Assert.Equal("Bob", friends.GetChild(1).Find("lbl_name").GetComponent<UILabel>().text);
        Transform requests = GameObject.Find(Friend + "/CheckFriendGridList").transform;
        Assert.Equal("Dave", requests.GetChild(0).Find("lbl_name").GetComponent<UILabel>().text);

        Play.Tap(Friend + "/MyFriendGridList/FriendItem");
        EngineLoop.Run(1);
        Assert.Equal("Alice", Play.Label("UI Root/Camera/uiLayer/ShowFriendView/lbl_friendName"));
        Assert.Equal("Rank.20", Play.Label("UI Root/Camera/uiLayer/ShowFriendView/lbl_friendRank"));
        Assert.Null(GameObject.Find(Friend));
    }
}
