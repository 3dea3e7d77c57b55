/// <summary>
/// Upgrade table of one plane.
/// </summary>
public class TPPlaneData
{
    public int planeID;
    // Indexed by upgrade level, 0 to 10.
    public TPPlaneLevel[] m_levelMoney;
}
