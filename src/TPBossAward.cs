/// <summary>
/// One boss award from the boss award table.
/// </summary>
public class TPBossAward
{
    public string awardID;
    public int gold;
}
