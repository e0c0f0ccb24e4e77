/// <summary>
/// Fight prop ids as the shop sells them (items 10001-10006): 10000 plus the EPropType value.
/// </summary>
public enum EPropId
{
    NOPROP = 0,
    CROSSBOMB = 10001,
    SAMECHESSBOMB = 10002,
    ADDRATIO = 10003,
    STRONGHEART = 10004,
    DRAGONTEAR = 10005,
    HINTFINGER = 10007,
    TRIGGEREXPLODE = 10008,
};
