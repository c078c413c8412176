using UnityEngine;
using Xunit;

public class SetNickNameTests
{
    const string View = "UI Root/Camera/uiLayer/SetNickName";

    // The hall opens the nickname screen for a player without a name; the shared state's player
    // has one, so the screen is opened as the hall's loading opens it.
    static void OpenAndType(string name)
    {
        Play.LogIn();
        ioo.gameManager.channel.PostCommand("moduleAdd", ModuleConst.MODULE_SET_NICKNAME);
        EngineLoop.Run(1);
        GameObject.Find(View + "/inputName").GetComponent<UIInput>().value = name;
        Play.Tap(View + "/btnOk");
        EngineLoop.Run(1);
    }

    [Fact]
    public void ASentNameShowsInTheTopBarAfterTheReply()
    {
        OpenAndType("Captain");
        Assert.Equal("Captain", Play.Label("UI Root/Camera/uiLayer/ViewMain/labNickName"));
        Assert.Null(GameObject.Find(View));
    }

    [Fact]
    public void ANameWithARefusedTermGetsTheAlertAndIsNotSent()
    {
        OpenAndType("Big钓鱼岛Fan");
        Assert.Equal("This name holds a word that may not be used.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        // A one-button alert: its button's label, and none of the hidden cancel button's.
        Assert.Equal("确定", Play.Label("UI Root/Camera/alertLayer/Alert/btn_submit/lbl_sub"));
        Assert.Null(GameObject.Find("lbl_can"));
        Assert.Equal("Tester", Play.Label("UI Root/Camera/uiLayer/ViewMain/labNickName"));
        Assert.NotNull(GameObject.Find(View));
    }
}
