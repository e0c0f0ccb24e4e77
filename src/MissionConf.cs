/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config Mission
 ***********************************************************/

public struct MissionConf
{//任务表
	/// <summary>
	/// Mission row; limitTime is a byte, so at most 255.
	/// </summary>
	public ushort id;//任务编号
    public ushort monsterId;//怪物编号
    public byte limitTime;//限制时间
    public uint passGrade;//过关积分
	public byte rewardType;//奖励类型
    public ushort rewardNum;//奖励数量
    /// <summary>
    /// Same chess weights and frost fields as InstanceConf.
    /// </summary>
    public ushort[] chessRandom;//棋子概率
    public float frozenSpreadTime;//冰冻蔓延时间
    /// <summary>
    /// Uses the EFrozenType bit values.
    /// </summary>
    public byte frozenSpreadDirection;//冰冻蔓延方向
    public ushort frozenStrikeProbability;//冰冻触发概率
    public ushort frozenMaxNum;//冰棍最大数量
}
