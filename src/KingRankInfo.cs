/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config KingRank
 ***********************************************************/

public struct KingRankInfo
{//精英排行
    /// <summary>
    /// ulong id, matching the friend rank records.
    /// </summary>
    public ulong charId;//原id
    public string name;//名字
    public ushort heroId;//卡牌的ID
    public ushort levelCount;//闯关数
    /// <summary>
    /// The player's place in the ranking, from 0.
    /// </summary>
    public uint rank;//排名
}
