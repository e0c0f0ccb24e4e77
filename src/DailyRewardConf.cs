/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config daily reward
 ***********************************************************/

public struct DailyRewardConf
{//签到表
	/// <summary>
	/// id is the cumulative sign-in day count; some counts give doubled rewards.
	/// </summary>
	public ushort id;//累计签到天数当此、第5、15、25等情况为翻倍奖励奖励档次
	public byte rewardType;//奖励类型
	public ushort rewardNum;//奖励数量
}
