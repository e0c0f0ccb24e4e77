/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config Activity
 ***********************************************************/

public struct ActivityConf
{//主线活动配置表
	public uint id;
	public byte type;//活动类型，后面的开发用来扩展
	public string title;//活动标题（名字）
	public string titleDesc;//活动描述,描述活动规则，参加条件，开启条件
	/// <summary>
	/// Dates stay strings in YYYYMMDD form so "-1" can mark an activity not bound to time; test for
	/// "-1" before parsing a date.
	/// </summary>
	public string startTime;//活动开启时间	YYYYMMDD，-1表示活动不由时间控制
    public string finishTime;//活动结束时间	YYYYMMDD，-1表示活动不由时间控制
    public ushort[] itemType;//活动道具ID	活动推荐使用的道具 ，用于交换奖励的道具
	/// <summary>
	/// Every listed start condition must hold before the activity opens.
	/// </summary>
	public byte startType;//开启条件	0：不限	1：限等级	2：限前置关卡	3：限前置活动	多项都满足才开启
	public byte finishType;//结束方式	0：不限	1：限等级	2：限活动次数	3：限活动时间	4：限进度项条件
    /// <summary>
    /// A zero condition means the end is not limited; above zero means it is.
    /// </summary>
    public int[] finishCondition;//结束条件	与【是否限制活动结束】配置有关：根据配置，若结束条件ID=0，则【是否限制活动结束】=False；若结束方式ID>0，则【是否限制活动结束】=True
    /// <summary>
    /// rewardType and rewardValue are parallel: rewardValue[i] is the amount for rewardType[i], so
    /// both need the same length.
    /// </summary>
    public byte[] rewardType;//奖励类型	   0：bit	 1：经验	2：道具	3：金币	4：钻石	5：卡牌	6：体力	7：名声值	8：原力点	多项奖励类型
    public int[] rewardValue;//RewardValue记录多项奖励类型对应的奖励值
	public string activityDesc;//活动介绍 描述活动规则
}
