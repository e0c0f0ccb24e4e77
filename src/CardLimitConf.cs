/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config card
 ***********************************************************/

public struct CardLimitConf
{//英雄等级限制
    /// <summary>
    /// One row per level.
    /// </summary>
    public ushort lv;//表等级
    /// <summary>
    /// Unlike the equipment limit tables, needExp here is the total needed for the next level.
    /// </summary>
    public uint needExp;//升下一级需要的总经验
    public uint devourNeedExp;
}
