using System.Collections.Generic;

/// <summary>
/// One star milestone of a chapter: the stars it needs, its rewards, and its chest state (0 not
/// reached, 1 claimable, 2 claimed).
/// </summary>
public class AwardVO
{
    public List<AwardInfo> awardList = new List<AwardInfo>();
    public int awardStar;
    public int boxState;
}
