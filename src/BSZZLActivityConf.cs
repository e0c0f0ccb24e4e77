/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config BSZZL
 ***********************************************************/

public struct BSZZLActivityConf
{//八色珠之恋活动配置表
	public uint id;
	public byte type;//活动类型，后面的开发用来扩展
    public string title;//活动标题（名字）
    public string titleDesc;//活动描述,描述活动规则，参加条件，开启条件
	public string startTime;//活动开启时间	YYYYMMDD，-1表示活动不由时间控制
	public string finishTime;//活动结束时间	YYYYMMDD，-1表示活动不由时间控制
	public ushort[] itemType;//活动道具ID	活动推荐使用的道具 ，用于交换奖励的道具
	/// <summary>
	/// Uses the same finish codes as ActivityConf.finishType.
	/// </summary>
	public byte finishType;//结束方式	0：不限	1：限等级	2：限活动次数	3：限活动时间	4：限进度项条件
	/// <summary>
	/// ushort here, while ActivityConf uses int, so a condition above 65535 does not fit this
	/// table.
	/// </summary>
	public ushort[] finishCondition;//结束条件	与【是否限制活动结束】配置有关：根据配置，若结 束条件ID=0，则【是否限制活动结束】=False；若结束方 式ID>0，则【是否限制活动结束】=True
	/// <summary>
	/// Adds 9 to the shared reward type list; other tables do not list it.
	/// </summary>
	public byte[] rewardType;//奖励类型	   0：bit	  1：经验	  2：道具	  3：金币	  4：钻石	  5：卡牌	  6：体力	 7：名声值	  8：原力点	 9:百树灵
	/// <summary>
	/// rewardNum[i] and rewardProbability[i] belong to rewardType[i], so all three arrays need one
	/// length.
	/// </summary>
	public uint[] rewardNum;//奖励数量
	public uint[] rewardProbability;//1000000/概率 
	/// <summary>
	/// One cost per draw: 0 stamina, 1 gold, 2 diamonds, with the amount in priceNum.
	/// </summary>
	public byte priceType;//消耗类型	    0：体力	1：金币		2：钻石
	public int priceNum;//消耗数量
	public string activityDesc;//活动介绍 描述活动规则
}
