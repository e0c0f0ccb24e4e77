/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config armor
 ***********************************************************/

public struct ArmorConf
{//防具
	/// <summary>
	/// Armor config row; same layout as WeaponConf with basicDefence in place of attack.
	/// </summary>
	public int id;
    public byte initLevel;//初始等级
    public byte maxLevel;//最大等级
    public byte element;//属性
    public byte quality;//品质
    /// <summary>
    /// ushort, so base defence caps at 65535.
    /// </summary>
    public ushort basicDefence;//基础防御
    public float volueCoefficient;//系数
    public bool evolution;//是否可进化
    public int syntheticCardId;//合成时消耗的卡牌ID
    /// <summary>
    /// Kept between 1 and 3 by the table, depending on quality.
    /// </summary>
    public byte syntheticCardNum;//合成时消耗的卡牌数量 1-3 取决于英雄的品质
    public ushort syntheticCost;//合成所需要的金币
    public int evolutionItemId;//进化的道具ID
    public byte evolutionItemNum;//进化的道具数量,数值固定
    public int evolutionCardId;//进化消耗的副卡ID
    /// <summary>
    /// Holds a base that the spending code works the final cost from.
    /// </summary>
    public ushort evolutionCost;//进化所需金币数，需要自己算
	public ushort salePrice;//售卖的金币价格
	public ushort gobbleExp;//被吞噬的时候提供的经验
	/// <summary>
	/// atlasName and iconName together locate one sprite.
	/// </summary>
	public string atlasName;//图集名
	public string iconName;//图集命
}
