/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config task
 ***********************************************************/

public enum EState : byte
{
    /// <summary>
    /// Byte-backed; 0 means in progress.
    /// </summary>
    DOING = 0,//正在进行
    FINISHED = 1,//已完成
};

public enum ETaskType
{
	/// <summary>
	/// Numbered from 1, so zero is no task type.
	/// </summary>
	MAIN = 1,//主线
    BRANCH = 2,//支线
	EVERYDAY = 3,//每日
};

public struct TaskConf
{//任务表
	public uint id;
	/// <summary>
	/// iconId[i] pairs with itemNum[i].
	/// </summary>
	public ushort[] iconId;//任务图标
	public ushort[] itemNum;//道具数量
	public string name;//任务名字
	public byte taskType;//任务类型
	public byte startType;//任务开启条件
	public byte finishType;//任务完成条件
	public ushort finishCondition;//完成数值
	/// <summary>
	/// rewardType[i] pairs with rewardValue[i], so keep lengths equal.
	/// </summary>
	public byte[] rewardType;//奖励类型
	public ushort[] rewardValue;//奖励数值
	/// <summary>
	/// Compared against TaskInfo.doneNum for this task.
	/// </summary>
	public ushort maxDoneNum;//当前完成数量
}
