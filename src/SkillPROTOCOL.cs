/// <summary>
/// Sub-types (byte 0) of skill replies: the sub-type of the request answered (sell 0x0701, devour
/// 0x0702, switch 0x0704, unlock 0x0705, strengthen 0x0706); the pushes take the next free values.
/// </summary>
public static class SkillPROTOCOL
{
    public const byte SellSkill = 1;
    public const byte AckSkillDevour = 2;
    public const byte InitSkillInfo = 3;
    public const byte AckSkillChange = 4;
    public const byte UnlockLockSkill = 5;
    public const byte CostSkillDevours = 6;
    public const byte UpdateSkillInfo = 7;
    public const byte AddLockSkill = 8;
    public const byte UpdateLockSkill = 9;
    public const byte ReqSkillHeroUpgate = 10;
    public const byte AckSkillHeroUpgate = 11;
}
