/// <summary>
/// One wingman at one serial (level): its fire bonus from the table and the saved state from
/// Wingman.xml.
/// </summary>
public class TPWingman
{
    public int wingmanID;
    public int seriaID;
    // 1 while this wingman flies with the player.
    public int isFight;
    // 1 once bought.
    public int isOwn;
    // Fire bonus as a fraction: 0.5 is 50 percent.
    public float fireAdd;
}
