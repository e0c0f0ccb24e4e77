/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config skillInfo
 ***********************************************************/

public struct SkillInfo
{//玩家技能
    /// <summary>
    /// Per-player skill entry; skillValue is this copy's base value.
    /// </summary>
    public ushort skillId;//技能id
    public ushort level;//技能等级
    public ushort heroId;//英雄卡牌id
    public float skillValue;//技能基础值
}
