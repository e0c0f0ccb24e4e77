/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config ApplyFriend
 ***********************************************************/

public struct ApplyFriendInfo
{//玩家申请好友列表
    /// <summary>
    /// Same ulong width as FriendInfo.roleId, so an accepted applicant keeps the id unchanged.
    /// </summary>
    public ulong applyRoleId;//申请者的原id 
    public string applyRoleName;//申请者角色名称
    public uint applyTime;//申请时间
    public uint loginTime;//登录时间
    /// <summary>
    /// cardId and cardLevel describe the hero the applicant chose to show.
    /// </summary>
    public ushort cardId;//指定英雄卡牌ID
    public ushort cardLevel;//指定英雄卡牌等级
}
