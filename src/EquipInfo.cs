/// <summary>
/// Per-player equipment entry; exp and level are this copy's own progress.
/// </summary>
public struct EquipInfo
{//玩家装备
    public ushort equipId;//装备id
    public ushort subId;
    public uint exp;//经验
    /// <summary>
    /// ushort, while config maxLevel is a byte.
    /// </summary>
    public ushort level;//等级
}
