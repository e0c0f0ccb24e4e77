/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config InstanceInfo
 ***********************************************************/

public struct InstanceInfo
{//关卡信息
    /// <summary>
    /// instanceId is the stage row id; chapterId groups stages.
    /// </summary>
    public ushort instanceId;//关卡id
    public ushort chapterId;
}
