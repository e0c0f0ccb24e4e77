/// <summary>
/// Message group, byte 1 of every message: the GG of a request's 0x1241GGSS word, which its replies
/// carry too.
/// </summary>
public enum ECmd
{
    eCmdLogon = 0,
    eCmdHero = 1,
    eCmdInstance = 2,
    eCmdFriend = 3,
    eCmdTask = 4,
    eCmdShop = 5,
    eCmdMail = 6,
    eCmdSkill = 7,
    eCmdKing = 9,
};
