/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config passiveSkill
 ***********************************************************/

public struct PassiveSkillConf
{//被动技能
	public ushort id;
	public string name;//技能名
    /// <summary>
    /// 1 good, 2 evil, 3 chaos.
    /// </summary>
    public byte skillType;//技能类型 1：善  2：恶 3：混沌
    /// <summary>
    /// Trigger chance as a float.
    /// </summary>
    public float skillProbability;//触发概率
    public byte preAndValue;//前兆数值
    public ushort values;//被动技能减伤数值
    public byte chessType;//棋子类型
}
