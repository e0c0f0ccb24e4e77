/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config ArmorLimit
 ***********************************************************/

public struct ArmorLimitConf
{//防具等级限制
    /// <summary>
    /// One row per level; needExp is what this level needs to reach the next.
    /// </summary>
    public ushort lv;//表等级
    public uint needExp;//升下一级所需经验，满为－１
}
