/// <summary>
/// Sub-type (byte 0) of logon replies. A reply to a request takes that request's sub-type (create
/// role 0x02, daily reward 0x08, stamina gifts 0x06); both logons use 0, so the gateway's replies
/// and the pushes take the next free values.
/// </summary>
public enum ELogonSubType
{
    LOGON_LOGIN = 0,
    LOGON_ENTER_LOBBY = 1,
    LOGON_CREATE_ROLE_OBTAIN = 2,
    LOGON_CREATE_ROLE = 3,
    LOGON_SELF_INFO = 4,
    LOGON_SELF_RENEW_STAMINA = 5,
    LOGON_AGREE_PRESENT_HEARTH = 6,
    LOGON_CHARID_GOLD_UPDATE = 7,
    LOGON_GET_DAILY_REWARD = 8,
    LOGON_CHARID_DIAMOND_UPDATE = 9,
    LOGON_CHECK_HEADPHOTO_URL = 10,
};
