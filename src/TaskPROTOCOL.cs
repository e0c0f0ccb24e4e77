/// <summary>
/// Sub-types (byte 0) of task replies: the sub-type of the request answered (achievements 0x0401,
/// commit task 0x0403, activities 0x0404, commit activity 0x0405); the pushes take the next free
/// values.
/// </summary>
public static class TaskPROTOCOL
{
    public const byte ReqInitAchieve = 1;
    public const byte AddAchieve = 2;
    public const byte CommitTaskRet = 3;
    public const byte ReqActivityList = 4;
    public const byte ReqAckActionEvent = 5;
    public const byte DataInit = 6;
    public const byte DoneTask = 7;
    public const byte NewTask = 8;
}
