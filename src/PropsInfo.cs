/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config prop
 ***********************************************************/
public struct PropsInfo
{//道具
	/// <summary>
	/// One stack: item id and count, each capped at 65535.
	/// </summary>
	public ushort propsId;//道具id
	public ushort propsNum;//道具数量
}
