/// <summary>
/// One kind of debris (wingman fragment) from Debris.xml: how many the player holds and its price.
/// </summary>
public class TPDebris
{
    public int debrisID;
    public int number;
    public int price;
}
