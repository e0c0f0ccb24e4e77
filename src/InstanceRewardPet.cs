/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config InstanceRewardPet
 ***********************************************************/

public struct InstanceRewardPet
{//副本英雄奖励
    /// <summary>
    /// One drop line: hero id and how many.
    /// </summary>
    public ushort petId;//英雄id
    public ushort num;//掉落数量
}
