/// <summary>
/// Holds the same level name and LoadType pair as LevelLoadStruct, with the fields in reverse
/// order.
/// </summary>
public struct LevelLoadInfo
{
    public string levelName;
    public LoadType type;
}
