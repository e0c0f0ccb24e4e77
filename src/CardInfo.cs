/// <summary>
/// Holds one card's level, experience, element values, equipment and skills; the constructor zeroes
/// every number, clears bNew, and allocates four equip slots and eight generalSkills slots.
/// </summary>
public struct CardInfo
{
	public ushort cardId;
	public ushort subId;
	public uint exp;
	public ushort level;
	public ushort[] equip;
	public ushort[] generalSkills;
	public uint eWater;
	public uint eEarth;
	public uint eWind;
	public uint eFire;
	public ushort sortTimeSign;
	public ushort hp;
	public ushort totleAttack;
	public bool bNew;

	public CardInfo(byte arrSize_)
	{
		this.cardId = 0;
		this.subId = 0;
		this.exp = 0u;
		this.level = 0;
		this.eWater = 0u;
		this.eEarth = 0u;
		this.eWind = 0u;
		this.eFire = 0u;
		this.equip = new ushort[4];
		this.generalSkills = new ushort[8];
		this.sortTimeSign = 0;
		this.hp = 0;
		this.totleAttack = 0;
		this.bNew = false;
	}
}
