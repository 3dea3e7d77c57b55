/// <summary>
/// Answer of the plane upgrade request that NetManager.MyPlaneUpgrade sends.
/// </summary>
public class TPPlaneUpgrade
{
    public int result;
}
