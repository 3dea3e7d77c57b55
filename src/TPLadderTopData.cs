/// <summary>
/// Answer of groupRank.htm: result 1 with the group's players.
/// </summary>
public class TPLadderTopData
{
    public int result;
    public TPRankInfo[] playerRanks;
}
