/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config kinginfo
 ***********************************************************/

public struct KingInfo
{//王者
    /// <summary>
    /// level counts cleared stages; score is the total stars.
    /// </summary>
    public string name;//玩家名字
    public ushort level;//冲关数
    public uint score; //综合星级数
    public ushort heroId;//英雄id
}
