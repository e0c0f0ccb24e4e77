/// <summary>
/// Pairs a ushort SubId with a byte Caption for one lineup entry.
/// </summary>
public struct FormationInfo
{//阵容
    public ushort SubId;
    public byte Caption;
}
