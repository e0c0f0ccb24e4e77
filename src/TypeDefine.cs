/// <summary>
/// Byte counts per integer type: one for char and byte, and two, four and eight for 16-, 32- and
/// 64-bit types.
/// </summary>
public class TypeDefine
{
	public const int LEN_CHAR = 1;

	public const int LEN_INT16 = 2;

	public const int LEN_INT32 = 4;

	public const int LEN_INT64 = 8;

	public const int LEN_BYTE = 1;

	public const int LEN_UINT16 = 2;

	public const int LEN_UINT32 = 4;

	public const int LEN_UINT64 = 8;
}
