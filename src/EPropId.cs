/// <summary>
/// Fight prop ids as the shop sells them (items 10001-10006). The fight's two active props come
/// first: FightScore.InitPropStatus reads their counts from items 10001 and 10002.
/// </summary>
public enum EPropId
{
    NOPROP = 0,
    HINTFINGER = 10001,
    TRIGGEREXPLODE = 10002,
    ADDRATIO = 10003,
    STRONGHEART = 10004,
    DRAGONTEAR = 10005,
    CROSSBOMB = 10007,
    SAMECHESSBOMB = 10008,
};
