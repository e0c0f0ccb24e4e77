/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config achieve
 ***********************************************************/

public struct AchieveConf
{//成就表
	/// <summary>
	/// Static achievement row; player progress lives in AchieveInfo under the same id.
	/// </summary>
	public ushort id;//成就ID
	/// <summary>
	/// groupType is one of the ten listed groups, numbered from 1.
	/// </summary>
	public ushort groupType;//成就组	1：战斗	  2：英雄	3：星级	  4：关卡	5：宝箱  6：游历	7：炼心 8：签到	9：成就    10：锻造
	public string name;//成就名称
	public byte type;//成就类型
	public uint completeCondition;//完成条件
	public byte rewardType;//奖励类型
	public ushort rewardNumber;//奖励数量
	public string describe;//描述
	/// <summary>
	/// Built from the group and an index, so it changes if either is renumbered.
	/// </summary>
	public ushort iconId;//用组+ID拼接而成，例如1-2 对应 战斗胜利，1-8  对应 通关2次挑战，1-14  对应 通关3次活动关卡，详细列表在美术资源下面，显示是保留两位小数
}
