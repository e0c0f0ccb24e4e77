/// <summary>
/// Fight mode kept as a byte in RoleInfo.m_currentFightType. Instance sets the FIGHTING_ names and
/// FightScore reads ENDLESS and KING, which are the same modes.
/// </summary>
public enum EFightType
{
    FIGHTING_GENERAL = 1,   //普通关卡
    FIGHTING_SUPERATOR = 2, //闯荡塔
    FIGHTING_INFINITE = 3,  //无尽
    ENDLESS = FIGHTING_INFINITE,
    KING = FIGHTING_SUPERATOR,
};
