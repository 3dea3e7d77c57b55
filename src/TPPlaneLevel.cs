/// <summary>
/// One upgrade level of a plane: the bonuses shown at this level and the price of the next one.
/// </summary>
public class TPPlaneLevel
{
    // Shown as text, such as "30%".
    public string fireAdd;
    public string scoreAdd;
    public float bombHit;
    // Seconds of intensified fire.
    public float time;
    // Gold for the next level, as text; "0" at the last level.
    public string nextMoney;
}
