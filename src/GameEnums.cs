/// <summary>
/// Enumerations for board pieces, destroy effects, freeze spread, item and skill kinds, special
/// pieces, guide steps, UI log points and elements. Several use byte as the underlying type, which
/// keeps them small as fields. Two enums form a pair: EChessType numbers the piece colours and
/// ESkillChessType gives each colour its own bit.
/// </summary>
public enum EChessType
{//棋子类型
    CHESS_NONE = 0,
    CHESS_YELLOW = 1,//黄
    CHESS_GREEN = 2,//绿
    CHESS_BLUE = 3,//蓝
    CHESS_RED = 4,//红
    CHESS_PURPLE = 5,//紫
    CHESS_COIN = 6,
    CHESS_REDSKULL = 7,
    CHESS_GRAYSKULL = 8,
    CHESS_COMMON = 9,
    /// <summary>
    /// CHESS_MAX sits one past CHESS_COMMON, so a table indexed by EChessType value needs 10 slots
    /// to reach every type.
    /// </summary>
    CHESS_MAX = 10,
};

public enum EDestroyEffect : byte
{
    NONE = 0,
    EXPLODE21 = 1,
    EXPLODE24 = 2,
    RANDOM8CHANGE = 3,
    RANDOM6DESTROY = 4,
    EXTRASCORE3 = 5,
};

/// <summary>
/// Each direction is a separate bit, so several directions can be OR'ed into one byte. For example,
/// UP | LEFT = 2 | 8 = 10. Bit value 1 is not used.
/// </summary>
public enum EFrozenType : byte
{//冰冻蔓延方向
    NONE = 0,
    UP = 2,
    DOWN = 4,
    LEFT = 8,
    RIGHT = 16,
};

public enum EItemType
{
    NONE = 0,
    SKILL = 1,
    HERO = 2,
    MONSTER = 3,
};

public enum ELoadingType
{
    LOADING_WAIT = 1,
    RECONNECT_ERR = 2,
    WAIT_MSG_TIMEOUT = 3,
};

public enum ENewbieGuideStep : byte
{//新手引导步骤
    ZERO = 0,
    ONE = 1,
    TWO = 2,
    THREE = 3,
    FOUR = 4,
    FIVE = 5,
    SIX = 6,
    SEVEN = 7,
    EIGHT = 8,
    NINE = 9,
    TEN = 10,
    ELEVEN = 11,
    TWELVE = 12,
    THIRTEEN = 13,
    FOURTEEN = 14,
    FIFTEEN = 15,
    SIXTEEN = 16,
    SEVENTEEN = 17,
};

public enum EPetSurfaceEnum
{
    NONE = 0,
    /// <summary>
    /// DEFAUTL_SURFACE is an alias for NONE, so both names are the value 0 and cannot both be case
    /// labels in one switch.
    /// </summary>
    DEFAUTL_SURFACE = NONE,
    PET_ROOM = 1,
    PET_LIST_SURFACE = 2,
    PET_DETAIL_SURFACE = 3,
    MATERIAL_LIST_SURFACE = 4,
    EQUIP_LIST_SURFACE = 5,
    LINEUP_SURFACE = 6,
    SELECT_SURFACE = 7,
    BLACKSMITH_MAIN_SURFACE = 8,
    EVOLUTION_SURFACE = 9,
    DEVOUR_SURFACE = 10,
    DEVOUR_SELECT_SURFACE = 11,
    INSTANCE_SETTING = 12,
    SELECT_PET_SURFACE = 13,
    SELECT_EQUIP_SURFACE = 14,
    SKILL_LIST_SURFACE = 15,
    SKILL_SELECT_SURFACE = 16,
    HERO_LIST_SURFACE = 17,
    HERO_DETAIL_SURFACE = 18,
    MAIN_SCENE = 19,
};

/// <summary>
/// Each value is 1 shifted left by the matching EChessType number. YELLOW is 1 &lt;&lt; 1 = 2, and
/// COMMON is 1 &lt;&lt; 9 = 512. This lets a set of piece types be held as one int mask.
/// </summary>
public enum ESkillChessType
{
    NONE = 0,
    YELLOW = 2,
    GREEN = 4,
    BLUE = 8,
    RED = 16,
    PURPLE = 32,
    COIN = 64,
    REDSKULL = 128,
    GRAYSKULL = 256,
    COMMON = 512,
};

public enum ESkillFormulaType
{//计算方式
    ADD = 1,
    REDUCE = 2,
    MULTIPLY = 3,
    DIVISION = 4,
};

public enum ESkillType : byte
{
    NONE = 0,
    BASE_VALUE1 = 1,
    BASE_VALUE2 = 2,
    BASE_VALUE3 = 3,
    DESTROY_COL1 = 4,
    DESTROY_COL24 = 5,
    DESTROY_ROW1 = 6,
    DESTROY_ROW24 = 7,
    REDUCE_VALUE1 = 8,
    MAKE_COMMON = 9,
    CURB_CHAIN = 10,
    MAKE_BOMB = 11,
    MAKE_CROSS_BOMB = 12,
    MAKE_SPECIAL_BOMB = 13,
    EXTRA_SCORE1 = 14,
    EXTRA_SCORE2 = 15,
    TOWER_STAMINA = 16,
    TOWER_POWER = 17,
    MAY_EXPLODE = 18,
    RANDOM6_DESTROY = 19,
    RANDOM_CHANGE_CHESS = 20,
    DESTROY_TYPE_CHESS = 21,
    DESTROY_COL_CHESS = 22,
    DESTROY_ROW_CHESS = 23,
    EXTRA_SCORE3 = 24,
    DESTROY_COL_ROW_CHESS = 25,
    DESTROY_X_CHESS = 26,
    DESTROY_L_CHESS = 27,
    DESTROY_CROSS_CHESS = 28,
    /// <summary>
    /// The numbering jumps after 28 to 31, 33, 36, 37 and 41, so not every value below MAXTYPE (42)
    /// has a name.
    /// </summary>
    AddINTELLIGENCETIME = 31,
    ADDREDSKULLPROBABILITY = 33,
    REDUCEPROPCOST = 36,
    CREATE_COMMON_RATIO = 37,
    RANDOM_CHESS_CARD = 41,
    MAXTYPE = 42,
};

public enum ESpecialChess : byte
{//特殊棋子
    NONE = 0,
    BOMB = 1,
    CROSSBOMB = 2,
    SPECIALBOMB = 3,
    CREATECOMMON = 4,
    XBOMB = 5,
    LBOMB = 6,
    COL1BOMB = 7,
    COL24BOMB = 8,
    ROW1BOMB = 9,
    ROW24BOMB = 10,
    TYPEBOMB = 11,
    RANDOM8BOMB = 12,
    RANDOM6DESTROYBOMB = 13,
    DESTROYCOLBOMB = 14,
    DESTROYROWBOMB = 15,
    SAMETYPECHANGEBOMB = 16,
};

public enum EUILog : byte
{
    UILOG_LOGIN = 1,
    UILOG_CREATEROLE = 2,
    UILOG_MAIN = 3,
    UILOG_ACTIVITY = 4,
    UILOG_BUY_GOLD = 5,
    UILOG_BUY_DIAMOND = 6,
    UILOG_HERO_LIST = 7,
    UILOG_INSTANCE = 8,
    UILOG_FIGHT = 9,
};

public enum ElementEnum
{//属性
    NONE = 0,
    WIND = 1,
    EARTH = 2,
    WATER = 3,
    FIRE = 4,
};
