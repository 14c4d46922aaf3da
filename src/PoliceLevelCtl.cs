/// <summary>
/// The wanted level; above 0 a task may not start.
/// </summary>
public static class PoliceLevelCtl
{
    public static int level;
}
