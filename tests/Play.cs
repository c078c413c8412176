using System;
using System.Diagnostics;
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
            WaitForServer(ServerList);
            _serverStarted = true;
        }
        Begin(ServerList);
    }

    static void Begin(string serverList)
    {
        SDKMono.serverRspURL = serverList;
        // A new start has no chat connection: close the one the last game left open,
        if (NetClient.instance.worldList != null)
        {
            NetClient.instance.CloseClient();
        }
        // nor the floating notices that its queue still held (static, as they are for one process).
        System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
        typeof(FloatPanelManager).GetField("_isRuning", statics).SetValue(null, false);
        ((System.Collections.Generic.Queue<string>)typeof(FloatPanelManager).GetField("_contentList", statics).GetValue(null)).Clear();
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

    /// <summary>
    /// A server stand-in process of its own on the test port + 20, serving state.json with
    /// stubs/Server/OVERLAY laid over it, and the game logged in on it. Stop it when done.
    /// </summary>
    public static Process LogInOn(string overlay)
    {
        string server = Path.Combine(Program.FindRoot(), "stubs", "Server");
        string port = (int.Parse(Port) + 20).ToString();
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        start.ArgumentList.Add(typeof(GameServer.Program).Assembly.Location);
        start.ArgumentList.Add(Path.Combine(server, "state.json"));
        start.ArgumentList.Add(Path.Combine(server, overlay));
        start.ArgumentList.Add(port);
        start.RedirectStandardOutput = true;
        Process process = Process.Start(start);
        process.BeginOutputReadLine();
        string list = "http://127.0.0.1:" + port + "/serverlist";
        WaitForServer(list);
        Begin(list);
        Tap(StartButton);
        EngineLoop.Run(3);
        return process;
    }

    /// <summary>
    /// LogInOn with an overlay of the test's own, written to a file of this process.
    /// </summary>
    public static Process LogInWith(string overlay)
    {
        string file = Path.Combine(Path.GetTempPath(), "overlay-" + Environment.ProcessId + ".json");
        File.WriteAllText(file, overlay);
        return LogInOn(file);
    }

    public static void Stop(Process server)
    {
        server.Kill(true);
        server.WaitForExit();
        server.Dispose();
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

    static void WaitForServer(string serverList)
    {
        // A request that reaches the stand-in's HttpListener while Start is still setting it up can
        // crash it (the runtime's listener takes a waiting connection before it is ready), so the
        // first request waits until the port listens, and a moment more.
        int port = new Uri(serverList).Port;
        for (int i = 0; i < 100 && Array.FindIndex(System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners(), e => e.Port == port) < 0; i++)
        {
            Thread.Sleep(100);
        }
        Thread.Sleep(200);
        using (HttpClient client = new HttpClient())
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    client.GetStringAsync(serverList).Wait();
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
