/// <summary>
/// The player's live values. StoreDateController saves and loads them.
/// </summary>
public static class GlobalInf
{
    public static int cash;
    public static int gold;
    public static int healthKitNum;
    public static int toolKitNum;
    public static int playerHealthVal = 100;
    public static int playerCarIndex = -1;
}
