/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config Instance
 ***********************************************************/

public struct EnemyMonsterConf
{
	public ushort id;
    public byte level;//星级
    /// <summary>
    /// A float, so fractional limits are allowed.
    /// </summary>
    public float stepLimit;//时间限制
}
/// <summary>
/// Stage row; type holds an EInstanceType value.
/// </summary>
public struct InstanceConf
{//关卡表
	public ushort id;//ID
    public byte type;//主线（ 1） 活动（ 2）
    public byte stamina;//体力
    public uint star;//升星经验
    public ushort gold;//金币
    /// <summary>
    /// Each enemy carries its own star level and limit.
    /// </summary>
    public EnemyMonsterConf[] monsters;//敌人怪物
    public ushort[] chessRandom;//棋子概率
    public ushort startRewardType;//开始奖励类型
    public uint startRewardNum;//开始奖励数量
    public ushort[] unlockId;//解锁活动
    public float frozenSpreadTime;//冰冻蔓延时间
    /// <summary>
    /// Uses the EFrozenType bit values, so several directions can be combined.
    /// </summary>
    public byte frozenSpreadDirection;//冰冻蔓延方向
    /// <summary>
    /// frozenStrikeProbability and frozenMaxNum only matter when spreading is configured.
    /// </summary>
    public ushort frozenStrikeProbability;//冰冻触发概率
    public ushort frozenMaxNum;//冰棍最大数量
}
