/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config SkillbookLimit
 ***********************************************************/

public struct SkillbookLimitConf
{//战书等级限制
    /// <summary>
    /// One row per level; needExp is what this level needs to reach the next.
    /// </summary>
    public ushort lv;//表等级
    public uint needExp;//升下一级所需经验，满为－１
}
