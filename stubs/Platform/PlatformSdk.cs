// Stand-in for the platform SDK behind the game's SDKMono (sign-in, billing, reporting): sign-in
// gives this device's user and token at once, billing always answers unpaid, reporting does nothing.
using System;

public static class PlatformSdk
{
    public static string deviceID = "device-" + Environment.MachineName;

    public static void Login(Action<bool, string, string> done)
    {
        done(true, Environment.UserName, Guid.NewGuid().ToString("N"));
    }

    public static void Pay(string productId, int amount, Action<bool> done)
    {
        done(false);
    }

    public static void Report(string eventName, params object[] values)
    {
    }
}
