/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config tips
 ***********************************************************/

public struct TipsConf
{//弹窗提示
	public ushort id;
	/// <summary>
	/// Picks how TipsInfo is shown.
	/// </summary>
	public byte TipsType;
	public string TipsInfo;//显示提示
}
