/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config card
 ***********************************************************/

public struct CardConf
{//武将	
	/// <summary>
	/// Hero card config row; stats are ushort, so each caps at 65535.
	/// </summary>
	public int id;
    public byte initLevel;//初始等级
    public byte maxLevel;//最大等级
    public byte element;//属性
    public byte quality;//品质
    public float gainPower;//生成比例
    public byte range;//范围
    public ushort attack;//攻击力
    public ushort defancePhysical;//物防
    public ushort defanceMagic;//魔防
    public ushort hp;//生命
    public bool evolution;//是否可进化
    /// <summary>
    /// Synthesis uses the card's own id as the main card.
    /// </summary>
    public int syntheticCardId;//合成消耗的主卡ID，武将ID固定，系自身ID，进化材料武将ID
    /// <summary>
    /// Between 2 and 4 by quality, wider than the 1 to 3 used by equipment.
    /// </summary>
    public byte syntheticCardNum;//合成时消耗的英雄数量 2-4 取决于英雄的品质
    public uint baseSyntheticCostGold;//合成所需要的金币
    public int evolutionItemId;//进化的道具ID 灵石ID    升阶素材武将ID
    /// <summary>
    /// Between 3 and 5 by quality.
    /// </summary>
    public byte evolutionItemNum;//进化的道具数量,数值固定  3-5 取决于英雄的品质
    public int evolutionCardId;//进化消耗的副卡ID 升阶素材武将ID
    /// <summary>
    /// A base value; the final gold is computed from it.
    /// </summary>
    public uint baseEvolutionCostGold;//进化所需金币数，需要自己算
    public ushort activeSkillId;//主动技能ID
    public ushort passiveSkillId;//被动技能ID
    /// <summary>
    /// Four skill book slots, each holding a skill id.
    /// </summary>
    public ushort skill1Id;//兵书技能1ID
    public ushort skill2Id;//兵书技能2ID
    public ushort skill3Id;//兵书技能3ID
    public ushort skill4Id;//兵书技能4ID
    public uint salePrice;//售卖的金币价格
    public ushort gobbleExp;//被吞噬后给予的经验
    public string atlasName;//Png
    /// <summary>
    /// int here, while equipment tables keep iconName as a string.
    /// </summary>
    public int iconName;//英雄图标名
}
