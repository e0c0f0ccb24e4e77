/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config RoleLimit
 ***********************************************************/

public struct RoleLimitConf
{//角色限制表
    /// <summary>
    /// One row per role level.
    /// </summary>
    public uint lv;//角色等级限制
    /// <summary>
    /// maxFriend and maxPower are signed, unlike the other limits.
    /// </summary>
    public short maxFriend; //好友上限
    public uint maxExp; //经验上限
    public short maxPower; //体力上限
    public ushort maxLeadership; //统领力	
}
