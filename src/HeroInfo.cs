/// <summary>
/// Holds a hero's level, element values and skills; the constructor zeroes the numbers and
/// allocates ten-slot generalSkills and generalSkillsLv arrays.
/// </summary>
public struct HeroInfo
{
	public ushort heroId;
	public ushort level;
	public ushort[] generalSkillsLv;
	public ushort eWater;
	public ushort eEarth;
	public ushort eWind;
	public ushort eFire;
	public ushort[] generalSkills;

	public HeroInfo(byte arrSize_)
	{
		this.heroId = 0;
		this.level = 0;
		this.generalSkillsLv = new ushort[10];
		this.eWater = 0;
		this.eEarth = 0;
		this.eWind = 0;
		this.eFire = 0;
		this.generalSkills = new ushort[10];
	}
}
