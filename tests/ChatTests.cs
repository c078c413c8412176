using System.Threading;
using UnityEngine;
using Xunit;

public class ChatTests
{
    const string Chat = "UI Root/Camera/uiLayer/PeopleChatPanel";

    [Fact]
    public void AWorldMessageGoesThroughTheRelayAndAnEmptyOneIsNotSent()
    {
        Play.LogIn();
        Play.Tap("UI Root/Camera/uiLayer/MainMenuLeft/btn_chat");
        // The chat connects in real time (the panel reconnects when the player's union changed), and
        // the game joins the room once the connect callback has run: give both a second or more.
        for (int i = 0; i < 200 && (i < 20 || !NetClient.instance.IsConnect()); i++)
        {
            Thread.Sleep(50);
            EngineLoop.Tick(EngineLoop.FrameTime);
        }

        // No union message came: the union tab shows no new-message mark.
        Assert.Null(GameObject.Find(Chat + "/unionNewTip"));
        // An empty message is refused before it is sent: no cooldown starts.
        Play.Tap(Chat + "/btn_send");
        EngineLoop.Run(1);
        Transform alerts = GameObject.Find("UI Root/Camera/alertLayer").transform;
        Assert.Equal("Type a message first.", alerts.GetChild(alerts.childCount - 1).Find("lab_text").GetComponent<UILabel>().text);
        Assert.Equal("Send", Play.Label(Chat + "/lbl_sendBtn"));

        GameObject.Find(Chat + "/lbl_inputInfo").GetComponent<UIInput>().value = "Hello world";
        Play.Tap(Chat + "/btn_send");
        Assert.Equal("Send(10)", Play.Label(Chat + "/lbl_sendBtn"));
        // The relay answers in real time: every joined game, this one included, gets the message.
        Transform table = GameObject.Find(Chat + "/ChatTable").transform;
        for (int i = 0; i < 200 && table.childCount == 0; i++)
        {
            Thread.Sleep(50);
            EngineLoop.Tick(EngineLoop.FrameTime);
        }
        Assert.Equal("[VIP0] [e785ff]Tester: Hello world", table.GetChild(0).GetComponent<UILabel>().text);
    }
}
