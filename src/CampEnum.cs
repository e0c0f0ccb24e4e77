/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config Camp
 ***********************************************************/

public enum CampEnum
{
    /// <summary>
    /// Zero placeholder, so a default-initialized camp names no kingdom.
    /// </summary>
    CAMP_NONE = 0,//占位
    CAMP_WEI = 1,//魏国
    CAMP_SHU = 2,//蜀国
    CAMP_WU = 3,//吴国
    CAMP_QUNXIONG = 4,//群雄
};
