/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config skill
 ***********************************************************/

public struct SkillConf
{//技能
	public ushort id;
	public byte skillType;//技能类型
    public ushort miniType;//子类型
    /// <summary>
    /// Expressed against 1000000, not a 0 to 1 fraction.
    /// </summary>
    public float skillProbability;//1000000／触发概率
    public byte preAndValue;//前兆数值
    public float values;//释放一次技能技能伤害
    /// <summary>
    /// int is wide enough for the ESkillChessType flags up to COMMON = 512.
    /// </summary>
    public int chessType;//棋子类型
    public byte maxLevel;//最大等级 100等级
    /// <summary>
    /// Damage added per level above the first, up to maxLevel.
    /// </summary>
    public float increaseLv;//每升1级的伤害增加
    /// <summary>
    /// Holds an ESkillFormulaType value.
    /// </summary>
    public byte formulaType;//计算方式
    public float[] syntheticCost;//购买需要的金币
	public ushort salePrice;//售卖的金币价格
	public ushort gobbleExp;//被吞噬的时候提供的经验
	public string atlasName;
	public ushort iconName;//技能图标
	public string skillIntro;//技能介绍
	public string skillDesc;//技能描述
	public string effectFlag;//技能起手效果
	public string effectRelease;//技能释放效果
    public ushort[] unlockType;//解锁方式
    /// <summary>
    /// unlockType[i] pairs with unlockCondition[i], so keep lengths equal.
    /// </summary>
    public uint[] unlockCondition;//解锁条件
    public ushort[] successRateGold;//基础成功概率金币购买
    public float[] diamondBaseLine;//钻石购买成功概率百分比
	/// <summary>
	/// Codes 1 to 5 match EChessType YELLOW to PURPLE.
	/// </summary>
	public byte[] effectChess;//影响棋子类型   1：黄 2：绿 3：蓝 4：红 5：紫
	/// <summary>
	/// How many chess pieces the skill changes.
	/// </summary>
	public byte effectChessNum;//影响棋子数量
}
