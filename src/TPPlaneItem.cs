/// <summary>
/// An item from the item table, such as the bomb, and how many the player holds.
/// </summary>
public class TPPlaneItem
{
    public int itemID;
    public int itemNumber;
}
