using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

public class LoginTests
{
    const string StartButton = "UI Root/Camera/uiLayer/Startview/Startview_btn";

    [Fact]
    public void TheStartButtonLogsInToTheHallWithThePlayersState()
    {
        string state = Path.Combine(Program.FindRoot(), "stubs", "Server", "state.json");
        new Thread(() => GameServer.Program.Main(new string[] { state, "18280" })) { IsBackground = true }.Start();
        SDKMono.serverRspURL = "http://127.0.0.1:18280/serverlist";
        WaitForServer(SDKMono.serverRspURL);
        EngineLoop.Reset();
        Program.StartGame();
        EngineLoop.Run(2);
        UICamera.Click(GameObject.Find(StartButton));
        EngineLoop.Run(3);
        Assert.Null(GameObject.Find(StartButton));
        Assert.Equal("Tester", Label("ViewMain/labNickName"));
        Assert.Equal("Rank.5", Label("ViewMain/labLevel"));
        Assert.Equal("12000", Label("ViewMain/labCoin"));
        Assert.NotNull(GameObject.Find("UI Root/Camera/uiLayer/MainMenuLeft/uigrid"));
    }

    static void WaitForServer(string url)
    {
        using (HttpClient client = new HttpClient())
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    client.GetStringAsync(url).Wait();
                    return;
                }
                catch (AggregateException)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }

    static string Label(string path)
    {
        return GameObject.Find("UI Root/Camera/uiLayer/" + path).GetComponent<UILabel>().text;
    }
}
