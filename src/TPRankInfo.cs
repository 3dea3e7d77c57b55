/// <summary>
/// One player's place on the rank server, as the server's JSON gives it.
/// </summary>
public class TPRankInfo
{
    public int rank;
    public int groupId;
    public int planeId;
    public string name;
    public int score;
}
