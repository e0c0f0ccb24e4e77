/// <summary>
/// Sub-types (byte 0) of shop replies: the sub-type of the request answered (0x0501-0x050A); the
/// VIP info push takes the next free value.
/// </summary>
public static class ShopPROTOCOL
{
    public const byte ExpendFriendLimit = 1;
    public const byte ExpendCardLimit = 2;
    public const byte DrawHeroSelect = 3;
    public const byte DealHeroGeneral = 4;
    public const byte DrawSkillSelect = 5;
    public const byte DealBuyGold = 6;
    public const byte BuyPowerRet = 7;
    public const byte LongKouDuiAck = 8;
    public const byte OpenVip = 9;
    public const byte GetVipMoney = 10;
    public const byte GetVipInfo = 11;
}
