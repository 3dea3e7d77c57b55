/// <summary>
/// Answer of detailRank.htm and of the score upload: result 1 with the player's rank, 0 when unknown.
/// </summary>
public class TPPlayerInfo
{
    public int result;
    public TPRankInfo playerRank;
}
