/// <summary>
/// Groups uint error codes as internal constants visible across the assembly.
/// </summary>
struct ErrCode
{
    internal const uint ERROR_NONE = 65536u;
    internal const uint ERROR_NET_COMMAND_RET_STATE = 131072u;
    internal const uint ERROR_SERVER_NOT_FOUND_RES = 135168u;
    internal const uint ERROR_STREAMING_ASSET_NOT_CONFIGFILE = 135169u;
}
