/// <summary>
/// Logon error codes in a reply's result byte; 0 is success.
/// </summary>
public enum ELogonErrcode
{
    LOGON_ERR_NAMETRUE = 1,         //角色名不合法
    LOGON_ERR_ZHAODAIMA_ILLEGA = 2, //招待码不存在
};
