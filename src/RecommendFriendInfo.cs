/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config RecommendFriend
 ***********************************************************/

public struct RecommendFriendInfo
{//好友推荐列表
    /// <summary>
    /// ulong role id, matching the other friend records.
    /// </summary>
    public ulong charId;//原id 
    public string name;//名字
    public ushort petlevel;//宠物等级
    public ushort petid;//卡牌id 
    /// <summary>
    /// isFriend is a byte flag.
    /// </summary>
    public byte isFriend;//是否为好友
}
