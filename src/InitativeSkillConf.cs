/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config InitativeSkill
 ***********************************************************/

public struct InitativeSkillConf
{//主动技能
	public uint id;
	public string name;//技能名
    public ushort power;//技能威力
    /// <summary>
    /// additionalType is 1 to 4 as listed; additionalValue is its multiplier.
    /// </summary>
    public byte additionalType;//附加伤害类型 1：基础附加伤害 2：情绪累计值 3：仇恨值 4：愤怒值
    public float additionalValue;//技能效果提供倍数值
    public byte statueType;//异常状态
    public float statusPerDamge;//异常状态下的伤害因子
    /// <summary>
    /// Counted in turns, up to 255.
    /// </summary>
    public byte statusKeepNumber;//异常状态持续回数
}
