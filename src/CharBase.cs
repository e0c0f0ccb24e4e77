/// <summary>
/// Holds a character's account and progress fields. The constructor gives a fresh record zero
/// currencies, scores and times, and empty name and entertainCode strings. It also allocates a
/// six-entry toolFirstFree array, sets both newbie guide steps to ONE with the guide switched on,
/// and sets isGetDailyReward and dayCount to 1. default(CharBase) instead gives null strings and
/// array, the guide off, and zero counters.
/// </summary>
public struct CharBase
{
	public ulong playerssid;
	public ulong charid;
	public string charname;
	public byte sex;
	public ushort stamina;
	public uint gold;
	public uint diamond;
	public ulong totleScore;
	public ulong totleStar;
	public uint endlessMaxScore;
	public ulong heroSubId;
	public ushort heroId;
	public byte[] toolFirstFree;
	public uint createTime;
	public uint offLineTime;
	public ushort renewStaminaTime;
	public string entertainCode;
	public ENewbieGuideStep newbieGuideBigStep;
	public ENewbieGuideStep newbieGuideSmallStep;
	public bool bOpenNewbieGuide;
	public byte hasDailyReward;
	public byte demandNum;
	public byte m_typeVIP;
	public byte isGetDailyReward;
	public ushort dayCount;

	public CharBase(byte arrSize_)
	{
		this.playerssid = 0uL;
		this.charid = 0uL;
		this.charname = string.Empty;
		this.sex = 0;
		this.stamina = 0;
		this.gold = 0u;
		this.diamond = 0u;
		this.totleScore = 0uL;
		this.totleStar = 0uL;
		this.endlessMaxScore = 0u;
		this.heroSubId = 0uL;
		this.heroId = 0;
		this.toolFirstFree = new byte[6];
		this.createTime = 0u;
		this.offLineTime = 0u;
		this.renewStaminaTime = 0;
		this.entertainCode = string.Empty;
		this.newbieGuideBigStep = ENewbieGuideStep.ONE;
		this.newbieGuideSmallStep = ENewbieGuideStep.ONE;
		this.bOpenNewbieGuide = true;
		this.hasDailyReward = 0;
		this.demandNum = 0;
		this.m_typeVIP = 0;
		this.isGetDailyReward = 1;
		this.dayCount = 1;
	}
}
