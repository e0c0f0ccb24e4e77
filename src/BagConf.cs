/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config bag
 ***********************************************************/

public struct BagConf
{//背包道具表
	public ushort id;
	/// <summary>
	/// subType is one of the four listed material kinds, numbered from 1.
	/// </summary>
	public byte subType;//编号		1：锻造材料	 2：进化材料	3：英雄升星材料 4:素材
	public ushort shareValue;//经验值
	/// <summary>
	/// Read only when the item is equipment material.
	/// </summary>
	public byte level;//道具为装备材料的时候装备所需等级
	public ushort saleGold;//道具售卖的基础金币数量
}
