// Stand-in for the RiseSdk ad and analytics SDK: it shows no ad and sends nothing; it prints what
// was asked, so a run can see the ad and level events.
using System;

public class RiseSdk
{
    public static readonly RiseSdk Instance = new RiseSdk();

    public void ShowAd(string tag) => Console.WriteLine("RiseSdk: ShowAd " + tag);
    public void UM_startLevel(string level) => Console.WriteLine("RiseSdk: UM_startLevel " + level);
    public void UM_failLevel(string level) => Console.WriteLine("RiseSdk: UM_failLevel " + level);
}
