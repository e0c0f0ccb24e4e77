/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config suit
 ***********************************************************/

public struct SuitConf
{//套装表
	/// <summary>
	/// Suit row; each slot pairs an item id with the count needed to activate it.
	/// </summary>
	public ushort suitId;//套装ID
	public ushort tributeId1;//元器1ID
	public byte tributeNum1;//激活数量1
	public ushort tributeId2;//元器2ID
	public byte tributeNum2;//激活数量2
	public ushort tributeId3;//元器3ID
	public byte tributeNum3;//激活数量3
	/// <summary>
	/// Slots 4 and 5 are unused for now.
	/// </summary>
	public ushort tributeId4;//元器4ID暂时不用
	public byte tributeNum4;//激活数量4暂时不用
	public ushort tributeId5;//元器5ID暂时不用
	public byte tributeNum5;//激活数量5暂时不用
}
