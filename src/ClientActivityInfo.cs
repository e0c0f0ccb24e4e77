/// <summary>
/// Tracks one activity by activityId, with a flag, counts and an active state.
/// </summary>
public class ClientActivityInfo
{
	public uint activityId;
	public byte flag;
	public uint[] reachedNum;
	public ushort getType;
	public ushort getNum;
	public bool active;
}
