/*
 * Checks that BulletGroupInfo reads a mode prefix before a colon and then semicolon-separated x,y
 * pairs with signs and decimals. A bare pair with no prefix gives the SCENE mode.
 */
using System.Globalization;
using System.Threading;
using Xunit;

public class BulletGroupInfoTests
{
    [Fact]
    public void ReadsSignedDecimalPairsAndTheFollowMode()
    {
        // Invariant culture makes '.' the decimal separator whatever the machine's culture is.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        BulletGroupInfo info = new BulletGroupInfo(new BulletgroupData { targetPositions = "self:-1.5,2;3,-4" });
        Assert.Equal(BulletGroupInfo.FOLLOW_SELF, info.positionType);
        Assert.Equal(2, info.PositionList.Count);
        Assert.Equal(-1.5f, info.PositionList[0].x);
        Assert.Equal(-4f, info.PositionList[1].y);
        Assert.Equal(BulletGroupInfo.SCENE, new BulletGroupInfo(new BulletgroupData { targetPositions = "0,0" }).positionType);
    }
}
