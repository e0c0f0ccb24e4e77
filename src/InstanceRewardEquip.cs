/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config InstanceRewardEquip
 ***********************************************************/

public struct InstanceRewardEquip
{//副本装备奖励
    /// <summary>
    /// One drop line: equipment id and how many.
    /// </summary>
    public ushort equipId;//装备id
    public ushort num;//掉落数量
}
