using UnityEngine;
using Xunit;

public class ConfigDataTests
{
    [Fact]
    public void BothDataNamesReadTheRowsThatTheStartLoaded()
    {
        EngineLoop.Reset();
        Program.StartGame();
        EngineLoop.Run(1);
        ErrorcodeData row = ioo.gameManager.channel.PostCommand("getSystemData", (int)GameSys.errorcode, 10005) as ErrorcodeData;
        Assert.NotNull(row);
        Assert.Same(row, FileDataManagerLagacy.GetInstance().GetSystemData(20, 10005));
    }
}
