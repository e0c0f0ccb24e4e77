/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config ShopVip
 ***********************************************************/

public struct ShopVipConf
{//Vip商品表
	/// <summary>
	/// VIP package row; bought with diamonds and valid for day days.
	/// </summary>
	public ushort itemId;//商品ID
    public ushort dailyGold;//每天可得金币
    public ushort holdStaminaCount;//体力保留次数
    public ushort freeItemCount;//商品打折
    public ushort buyStaminacount;//体力购买上限
	public ushort maxStaminaLimit;//体力上限
	/// <summary>
	/// A float multiplier on item prices.
	/// </summary>
	public float itemPriceDiscount;//商品购买折扣
    public ushort day;//有效期
    public ushort diamond;//消耗钻石
}
