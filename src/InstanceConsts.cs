//关卡类型
public enum EInstanceType : byte
{
    /// <summary>
    /// Matches InstanceConf.type (1 main, 2 activity); 0 names no member, so a default value is
    /// none.
    /// </summary>
    NORMAL = 1,//主线
    ACTIVE = 2,//活动
    CHAPTER_NORMAL = 1,
    CHAPTER_ELITE = 2,
    CHAPTER_MISSION = 3,
}

public enum EDifficulty : byte	//关卡难度
{
    /// <summary>
    /// Starts at 1, so a zero difficulty is not valid.
    /// </summary>
    EASY = 1,	//容易
    DIFFICULT = 2,	//较难
    HARD = 3,	//困难
};
