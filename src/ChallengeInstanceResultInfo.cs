/// <summary>
/// Challenge result with gold amounts; the constructor sets ret to 255.
/// </summary>
public struct ChallengeInstanceResultInfo
{
	public byte ret;
	public ushort extraGold;
	public uint gold;

	public ChallengeInstanceResultInfo(byte arrSize_)
	{
		this.ret = 255;
		this.extraGold = 0;
		this.gold = 0u;
	}
}
