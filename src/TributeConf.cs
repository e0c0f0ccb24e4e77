/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config tribute
 ***********************************************************/

public struct TributeConf
{//元器表
	/// <summary>
	/// Each item belongs to one suit through suitId.
	/// </summary>
	public ushort tributeId;//元器ID
	public ushort suitId;//套装ID
	public ushort saleGold;//元器售卖的基础金币数量
	/// <summary>
	/// atlasName and iconName together locate the icon sprite.
	/// </summary>
	public string atlasName;//Png
	public string iconName;//元器图标名
}
