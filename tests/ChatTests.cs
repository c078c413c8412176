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
        EngineLoop.Run(1);

        // An empty message is refused before it is sent: no cooldown starts.
        Play.Tap(Chat + "/btn_send");
        EngineLoop.Run(1);
        Assert.Equal("Type a message first.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
        Assert.Equal("Send", Play.Label(Chat + "/lbl_sendBtn"));

        GameObject.Find(Chat + "/lbl_inputInfo").GetComponent<UIInput>().value = "Hello world";
        Play.Tap(Chat + "/btn_send");
        Assert.Equal("Send(10)", Play.Label(Chat + "/lbl_sendBtn"));
        // The relay answers in real time: every joined game, this one included, gets the message.
        Transform table = GameObject.Find(Chat + "/ChatTable").transform;
        for (int i = 0; i < 100 && table.childCount == 0; i++)
        {
            Thread.Sleep(50);
            EngineLoop.Tick(EngineLoop.FrameTime);
        }
        Assert.Equal("[VIP0] [e785ff]Tester: Hello world", table.GetChild(0).GetComponent<UILabel>().text);
    }
}
