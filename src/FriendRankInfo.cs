public struct FriendRankInfo
{//好友排行
    public ulong charId;//原id
    public string name;//名字
    public uint offlineTime;//离线时间
    public ushort heroId;//英雄id
    public uint Value;
    /// <summary>
    /// isPresent and isDemand are byte flags, not bool; presentNum counts gifts.
    /// </summary>
    public byte isPresent;//是否已赠送
    public byte presentNum;//赠送数量
    public byte isDemand;//是否已索取
    public uint battleValue;
    public uint battleStar;
}
