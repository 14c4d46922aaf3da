public static class UnityAllTools
{
    /// <summary>
    /// Seconds as "mm:ss".
    /// </summary>
    public static string GetTimeCount(int seconds)
    {
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
