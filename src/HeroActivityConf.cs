/// <summary>
/// Same fields as ActivityConf, plus the cost arrays at the end.
/// </summary>
public struct HeroActivityConf
{//英雄活动配置表
	public uint id;
	public byte type;//活动类型
	public string title;//活动标题（名字）
	public string titleDesc;//活动描述
	public string startTime;//活动开启时间	YYYYMMDD，-1表示活动不由时间控制
	public string finishTime;//活动结束时间	YYYYMMDD，-1表示活动不由时间控制
	public ushort[] itemType;//活动道具ID
	public byte startType;//开启条件
	public byte finishType;//结束方式
	public int[] finishCondition;//结束条件
	public byte[] rewardType;//奖励类型
	public int[] rewardValue;//奖励值
	public string activityDesc;//活动介绍 描述活动规则
	/// <summary>
	/// priceType[i] pairs with priceNum[i], so keep both arrays the same length.
	/// </summary>
	public ushort[] priceType;//消耗类型
	public ushort[] priceNum;//消耗数量
}
