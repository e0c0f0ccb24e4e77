/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config UseProp
 ***********************************************************/

public enum EPropType : byte
{
    /// <summary>
    /// Zero means no prop; real props run 1 to 8.
    /// </summary>
    NONE = 0,

    CROSSBOMB = 1,	//交叉炸弹
    SAMECHESSBOMB = 2,	//相同棋子炸弹
    ADDRATIO = 3,		//提升掉落红骷髅概率(百分比给出)
    STRONGHEART = 4,	//强心药剂
    DRAGONTEAR = 5,	//巨龙之泪
    STAMINAPROTECT = 6,	//体力保护药剂
    HINTFINGER = 7,	//提示手指(遇到帮助时用)
    TRIGGEREXPLODE = 8,	//触发式炸弹(设置十秒施放转转一秒便是能不断触发, 只能触发可以消除的棋子)
};

public struct UseProp
{
	/// <summary>
	/// A byte id, so at most 256 props.
	/// </summary>
	public byte id;

	public EPropType propType;
	/// <summary>
	/// Cooldown between uses.
	/// </summary>
	public float cdTime;
}
