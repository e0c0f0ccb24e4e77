/// <summary>
/// Sub-type (byte 0) of mail replies: the sub-type of the request answered (list 1, read 2,
/// delete 3, accept 4, present 5, demand 6); the pushes take the next free values.
/// </summary>
public enum EMailSubType
{
    MAIL_GET_CHARID_MAIL_LIST = 1,
    MAIL_SEND = 2,
    MAIL_DELETE = 3,
    MAIL_ACCEPT_ATTACHMENT = 4,
    MAIL_PRESENT_HEARTH = 5,
    MAIL_DEMAND_HEARTH = 6,
    MAIL_RECEIVE_NEW = 7,
    MAIL_RECEIVE_SYSTEM = 8,
};
