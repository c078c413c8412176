using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

public class ReviveTests
{
    const string UI = "UI Root/Camera/uiLayer/";
    const string Revive = UI + "revivePanel/";

    // The girl is left to the drone (no fire): each of its shots (its skill's script) takes 300
    // until she falls, and the revive dialog opens.
    static void FallInTheFirstStage()
    {
        FightResultTests.StartFirstStage();
        Assert.True(FightResultTests.RunUntil(() => GameObject.Find(UI + "revivePanel") != null, 300));
        EngineLoop.Run(1);
    }

    // VIP 0 has no free revive: the dialog offers the paid one, which the 300 diamonds pay; the
    // server's reply stands the girl up again with full life and the battle goes on.
    [Fact]
    public void AFallenGirlIsOfferedARevivePaidWithDiamonds()
    {
        Play.LogIn();
        FallInTheFirstStage();
        Assert.Null(GameObject.Find(Revive + "lbl_free"));
        Assert.NotNull(GameObject.Find(Revive + "cost"));
        Play.Tap(Revive + "btn_ok");
        // The reply comes a frame later; the drone, still at her side, shoots again within its 2 s cooldown.
        EngineLoop.Run(0.3f);
        Assert.Null(GameObject.Find(UI + "revivePanel"));
        Assert.Equal("[ffffff]1800[-]/1800", Play.Label("BattleUI(Clone)/Camera/AnchorTopLeft/Girl1/CharHPBar1/RedBar/TxtHP"));
        Assert.NotNull(GameObject.Find("BattleField/girl 1"));
    }

    // A player with 30 diamonds (the shared one with fewer, on a server stand-in of her own): the
    // paid revive is refused with the alert and the dialog stays; giving up shows the fail screen.
    [Fact]
    public void WithTooFewDiamondsTheReviveIsRefusedAndGivingUpShowsTheFailScreen()
    {
        int port = int.Parse(Environment.GetEnvironmentVariable("TEST_SERVER_PORT") ?? "18280") + 10;
        using (Process server = StartServer(30, port))
        {
            try
            {
                // Play.LogIn's start, with this server's list.
                SDKMono.serverRspURL = "http://127.0.0.1:" + port + "/serverlist";
                if (NetClient.instance.worldList != null)
                {
                    NetClient.instance.CloseClient();
                }
                EngineLoop.Reset();
                Program.StartGame();
                EngineLoop.Run(2);
                Play.Tap(Play.StartButton);
                EngineLoop.Run(3);
                FallInTheFirstStage();
                Play.Tap(Revive + "btn_ok");
                EngineLoop.Run(1);
                Assert.Equal("Not enough diamonds.", Play.Label("UI Root/Camera/alertLayer/Alert/lab_text"));
                Assert.NotNull(GameObject.Find(UI + "revivePanel"));
                Play.Tap("UI Root/Camera/alertLayer/Alert/btn_submit");
                Play.Tap(Revive + "btn_canel");
                EngineLoop.Run(2);
                Assert.Null(GameObject.Find(UI + "revivePanel"));
                Assert.NotNull(GameObject.Find(UI + "fightFailPanel"));
            }
            finally
            {
                server.Kill();
            }
        }
    }

    // The shared state with the player's diamonds (and those of the replies that bring the user)
    // changed, served by a second server process.
    static Process StartServer(int crystal, int port)
    {
        string root = Program.FindRoot();
        JsonNode state = JsonNode.Parse(File.ReadAllText(Path.Combine(root, "stubs", "Server", "state.json")));
        state["player"]["user"]["crystal"] = crystal;
        foreach (KeyValuePair<string, JsonNode> reply in state["replies"].AsObject())
        {
            if (reply.Value["user"] != null)
            {
                reply.Value["user"]["crystal"] = crystal;
            }
        }
        string file = Path.Combine(Path.GetTempPath(), "revive-state-" + port + ".json");
        File.WriteAllText(file, state.ToJsonString());
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        start.ArgumentList.Add(typeof(GameServer.Program).Assembly.Location);
        start.ArgumentList.Add(file);
        start.ArgumentList.Add(port.ToString());
        start.RedirectStandardOutput = true;
        Process server = Process.Start(start);
        server.BeginOutputReadLine();
        using (HttpClient client = new HttpClient())
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    client.GetStringAsync("http://127.0.0.1:" + port + "/serverlist").Wait();
                    break;
                }
                catch (AggregateException)
                {
                    Thread.Sleep(100);
                }
            }
        }
        return server;
    }
}
