/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config Task
 ***********************************************************/

public struct TaskInfo
{//任务
    /// <summary>
    /// isGetReward and isNew are byte flags.
    /// </summary>
    public byte isGetReward;//是否领取奖励
    public uint taskId;//任务Id 
    /// <summary>
    /// Progress toward the task's finishCondition.
    /// </summary>
    public uint doneNum;//进度
    public byte isNew;//是否新纪录
    public uint receiveTime;//领取时间
}
