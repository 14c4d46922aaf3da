/*
 * Runs the daily quest guide in a loaded scene with a saved day whose quest points lie at known
 * spots. After a wait the guide offers a quest point in range whose quest is still open, and
 * confirming shows the guiding tips and an arrow on the player that turns toward that point. The
 * tests move the player, advance frames and click buttons through SceneTest's helpers, then read
 * what is shown and the arrow's heading. They check which game states block the search, how the
 * arrow switches between on foot and vehicles, and the two ways guiding ends.
 */
using UnityEngine;
using Xunit;

public class DailyGuideTests : SceneTest
{
    public DailyGuideTests()
    {
        // Points 0 and 1 are in range of the player at the start, point 2 is far.
        SaveDay(2, 0, 1, 2, 3);
    }

    static Transform Arrow(string name) => Find("Player/" + name).transform;

    /// <summary>
    /// Frames(1, 21) reaches the first search, which Frames(1, 19) falls short of in the first
    /// test.
    /// </summary>
    static void SearchAndConfirm()
    {
        Frames(1, 21);
        Click("UI/GuideTips/ConfirmButton");
        Frames(1);
    }

    [Fact]
    public void AfterTheCooldownTheClosestOpenQuestPointInRangeIsOffered()
    {
        Frames(1, 19);
        Assert.False(Shown("UI/GuideTips"));
        // The player is out of range when the wait runs out, so the tips stay hidden; moving back
        // shows them on the very next frame, so the search repeats every frame.
        Find("Player").transform.position = new Vector3(1000, 0, 1000);
        Frames(1, 2);
        Assert.False(Shown("UI/GuideTips"));
        Find("Player").transform.position = new Vector3(0, 0, 0);
        Frames(1);
        Assert.True(Shown("UI/GuideTips"));
        Click("UI/GuideTips/ConfirmButton");
        Frames(1);
        Assert.True(Shown("UI/GuidingTips"));
        // A heading of 36.87 degrees is atan2(3, 4): point 0 lies 3 units of x for every 4 of z,
        // both positive.
        Assert.Equal(36.87f, Arrow("PlayerArrow").eulerAngles.y, 1);

        // A point whose quest is complete is never picked: point 1 is next.
        Click("UI/GuidingTips/CancelButton");
        Assert.False(Shown("UI/GuidingTips") || Shown("Player/PlayerArrow"));
        Assert.Equal(0, Daily.dailyQuestWarningTimer);
        // Two finishes complete a quest of a day saved with SaveDay(2, ...), as the quest tests
        // check, so point 0 drops out.
        Daily.FinishQuests(0);
        Daily.FinishQuests(0);
        // Frames(1, 101) outlasts the wait after Cancel, and at the second call the wait after
        // Close; Close hides the tips at once.
        Frames(1, 101);
        Click("UI/GuideTips/CloseButton");
        Assert.False(Shown("UI/GuideTips"));
        Frames(1, 101);
        Click("UI/GuideTips/ConfirmButton");
        Frames(1);
        // 251.57 degrees is atan2(-3, -1) plus 360: point 1 lies 3 units of negative x for each
        // unit of negative z.
        Assert.Equal(251.57f, Arrow("PlayerArrow").eulerAngles.y, 1);
    }

    [Fact]
    public void NoSearchRunsInABossFightATaskTheNewPlayerGuideOrWhenDisabled()
    {
        BossController.Instance.IsInBoss = true;
        Frames(1, 21);
        Assert.False(Shown("UI/GuideTips"));
        BossController.Instance.IsInBoss = false;
        Exp.IsInTask = true;
        Frames(1);
        Assert.False(Shown("UI/GuideTips"));
        Exp.IsInTask = false;
        GameController.instance.curMode.mode = GAMEMODE.NewGuide;
        Frames(1);
        Assert.False(Shown("UI/GuideTips"));
        GameController.instance.curMode.mode = GAMEMODE.NORMAL;
        // Frames(1, 200) brings no offer while disabled. After EnableGuide, Frames(1, 99) is still
        // short and two more frames reach it, so enabling starts a fresh wait.
        Daily.DisableGuide();
        Frames(1, 200);
        Assert.False(Shown("UI/GuideTips"));
        Daily.EnableGuide();
        Frames(1, 99);
        Assert.False(Shown("UI/GuideTips"));
        Frames(1, 2);
        Assert.True(Shown("UI/GuideTips"));
    }

    [Fact]
    public void TheArrowFollowsThePlayerOnFootInACarAndOnAMotorbike()
    {
        // The player got off a car before the guide: the on-foot arrow shows at once.
        Drive(null, -1);
        SearchAndConfirm();
        Assert.True(Shown("Player/PlayerArrow"));
        Assert.Equal(0, Arrow("PlayerArrow").localEulerAngles.x);

        // Getting into a car hides the arrows for 2.5 seconds, then the car arrow shows.
        Drive("Car", 1);
        Frames(1);
        Assert.False(Shown("Player/PlayerArrow") || Shown("Player/CarArrow"));
        Frames(24);
        Assert.False(Shown("Player/CarArrow"));
        Frames(2);
        Assert.True(Shown("Player/CarArrow"));
        Assert.False(Shown("Player/PlayerArrow"));

        // Getting off restarts the delay.
        Drive(null, -1);
        Frames(1);
        Assert.False(Shown("Player/PlayerArrow") || Shown("Player/CarArrow"));
        Frames(26);
        Assert.True(Shown("Player/PlayerArrow"));

        // On a motorbike the player arrow shows at once.
        Drive("Moto", 1);
        Frames(1);
        Assert.True(Shown("Player/PlayerArrow"));
        Assert.False(Shown("Player/CarArrow"));
    }

    [Fact]
    public void GuidingEndsFarAwayOrAtThePoint()
    {
        SearchAndConfirm();
        Find("Player").transform.position = new Vector3(-100, 0, -100);
        Frames(1);
        Assert.False(Shown("UI/GuidingTips") || Shown("Player/PlayerArrow"));
        // Leaving range ends guiding with the timer at 90, while Cancel in the first test leaves
        // it at 0.
        Assert.Equal(90, Daily.dailyQuestWarningTimer, 1);

        Find("Player").transform.position = new Vector3(0, 0, 0);
        SearchAndConfirm();
        Find("Player").transform.position = new Vector3(28, 0, 38);
        Frames(1);
        Assert.False(Shown("UI/GuidingTips") || Shown("Player/PlayerArrow"));
        Assert.True(Daily.isSearching);
        Assert.Equal(0, Daily.dailyQuestWarningTimer, 1);
    }
}
