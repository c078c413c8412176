using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays the game as the host does: the host's start, taps through UICamera, frames of game time,
/// against the server stand-in started once in this process.
/// </summary>
static class Play
{
    public const string StartButton = "UI Root/Camera/uiLayer/Startview/Startview_btn";
    static readonly string Port = Environment.GetEnvironmentVariable("TEST_SERVER_PORT") ?? "18280";
    static readonly string ServerList = "http://127.0.0.1:" + Port + "/serverlist";
    static bool _serverStarted;

    public static void Start()
    {
        if (!_serverStarted)
        {
            string state = Path.Combine(Program.FindRoot(), "stubs", "Server", "state.json");
            new Thread(() => GameServer.Program.Main(new string[] { state, Port })) { IsBackground = true }.Start();
            WaitForServer();
            _serverStarted = true;
        }
        SDKMono.serverRspURL = ServerList;
        // A new start has no chat connection: close the one the last game left open.
        if (NetClient.instance.worldList != null)
        {
            NetClient.instance.CloseClient();
        }
        EngineLoop.Reset();
        Program.StartGame();
        EngineLoop.Run(2);
    }

    public static void LogIn()
    {
        Start();
        Tap(StartButton);
        EngineLoop.Run(3);
    }

    public static void Tap(string path)
    {
        UICamera.Click(GameObject.Find(path));
        EngineLoop.Tick(EngineLoop.FrameTime);
    }

    public static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    static void WaitForServer()
    {
        using (HttpClient client = new HttpClient())
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    client.GetStringAsync(ServerList).Wait();
                    return;
                }
                catch (AggregateException)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
