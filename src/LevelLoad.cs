/// <summary>
/// Names the sources a level can be loaded from, and pairs one source with a level name.
/// </summary>
public enum LoadType
{
    LT_InAPP = 0,
    LT_StreamingAssets,
    LT_SDCardOrCache,
    LT_StreamingInServer,
}

public struct LevelLoadStruct
{
    public LoadType loadType;
    public string levelName;
}
