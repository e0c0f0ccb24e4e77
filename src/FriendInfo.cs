public struct FriendInfo
{//好友信息
    /// <summary>
    /// ulong role id, the same width as the other friend and rank records.
    /// </summary>
    public ulong roleId;//好友原id
    public string roleName;//好友角色名称
    public uint roleOnlineTime;//在线时间
    public ushort cardId;//指定英雄卡牌ID
    public ushort cardLevel;//指定英雄卡牌等级
}
