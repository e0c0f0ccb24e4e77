public struct AchieveInfo
{//玩家成就
    /// <summary>
    /// achieveid matches AchieveConf.id; achieveidCount is this player's progress toward that row.
    /// </summary>
    public ushort achieveid;//成就ID
    public uint achieveidCount;//成就进度
}
