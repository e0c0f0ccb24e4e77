public class MsgStruct
{
    /// <summary>
    /// Offset of a message's payload: the 4-byte command word comes first.
    /// </summary>
    public const int MSGHEAD_LEN = 4;
}
