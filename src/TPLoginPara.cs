/// <summary>
/// Login state: the login result, the player's own rank and the rank shown in the ladder.
/// </summary>
public class TPLoginPara
{
    public int result;
    public TPRankInfo playerRank;
    public TPRankInfo ladderRank;
}
