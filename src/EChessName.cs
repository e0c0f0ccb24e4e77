/// <summary>
/// Chess piece names: each colour owns its base value and the six after it.
/// </summary>
public enum EChessName
{
    WIND = 10,
    EARTH = 20,
    WATER = 30,
    FIRE = 40,
    PURPLE = 50,
    COIN = 60,
    REDSKULL = 70,
};
