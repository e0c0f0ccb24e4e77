/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config Shop
 ***********************************************************/

public struct ShopConf
{//商城表
	public ushort itemId;//商品ID
	/// <summary>
	/// 1 gold, 2 diamonds.
	/// </summary>
	public byte type;//商品类型	1：金币   2：钻石
	public float money;//所需人民币
	public uint diamond;//获得钻石数量
	/// <summary>
	/// 0 no tag, 1 time-limited, 2 daily purchase limit.
	/// </summary>
	public byte label;//限时、限购提示物	 0 为没有物件显示	 1 为限时	2 为 每日限购
}
