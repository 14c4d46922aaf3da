/*
 * Runs the task flow through the scene that the base class loads: the info page, starting or
 * refusing a task, the result page with its pay and star animation, retry, leaving a task, and
 * saved progress. The constructor saves a day in which quests 0 to 3 need one completion, then
 * runs one frame. Start and End reach tasks by the same calls the UI makes. End fills in the
 * result fields before ShowStar, because ShowStar shows those fields on the result page.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TaskTests : SceneTest
{
    const string Page = "TaskInfoPage/Panel/";
    const string Finish = "TaskUI/TaskTip/Panel/TaskFinishPage/Panel/";

    public TaskTests()
    {
        // With a target of 1, one finished run of task 1 is enough to complete quest 1, which the
        // result-page test checks.
        SaveDay(1, 0, 1, 2, 3);
        Frames(1);
    }

    /// <summary>
    /// Find returns a single object, so this gives 0 or 1. It only tells whether a clone exists.
    /// </summary>
    static int Count(string name) => EngineHost.Find(name) == null ? 0 : 1;

    /// <summary>
    /// StartTask only opens the page; the task begins when the play button is pressed. Click fails
    /// the test if that button is hidden, for example when a chase refuses the start.
    /// </summary>
    static void Start(int task)
    {
        Exp.StartTask(task);
        Click(Page + "ButtonGroup/PlayButton");
    }

    /// <summary>
    /// A count of 75 seconds with "42" milliseconds is shown as "01:15:42", which is 1 minute, 15
    /// seconds and 42.
    /// </summary>
    static void End(bool success, int stars)
    {
        Exp.CurStar = stars;
        Exp.TaskCountTime = 75;
        Exp.TaskCountTimems = "42";
        Exp.ShowStar(success);
    }

    [Fact]
    public void SteppingOntoAPointOpensItsTaskPageWithoutPilingUpRewards()
    {
        // Moving the player onto this spot and running one frame opens the page for task 2.
        Find("Player").transform.position = new Vector3(-60, 0, -19);
        Frames(1);
        Assert.Equal("Task 2", TextOf(Page + "TitleText"));
        Assert.Equal(new[] { "03:00", "02:00", "01:00" }, new[] { 1, 2, 3 }.Select(i => TextOf(Page + "Level" + i + "/TimeText")));
        // Opening the page again for task 1 must leave the reward rows at 4, 4 and 6, with no
        // duplicates added.
        Exp.StartTask(1);
        Assert.Equal(new[] { 4, 4, 6 }, new[] { 1, 2, 3 }.Select(i => Find(Page + "Level" + i + "/TaskRewards").transform.childCount));
        Assert.Equal("InfluenceWest", Find(Page + "Level1/TaskRewards").transform.GetChild(3).Find("Image").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(Shown(Page + "ButtonGroup/PlayButton"));
        Assert.False(Shown(Page + "ButtonGroup/CancelButton"));
        Exp.HideTaskInfo(0);
        Assert.False(Shown("TaskInfoPage"));

        // In a task buttons 1 to 4 hide the page, 0 brings it back, any other value opens it.
        Start(1);
        Click("TaskUI/TaskTime/InfoButton");
        Assert.True(Shown(Page + "ButtonGroup/CancelButton"));
        Exp.HideTaskInfo(3);
        Assert.False(Shown("TaskInfoPage"));
        Exp.HideTaskInfo(0);
        Assert.True(Shown("TaskInfoPage"));
        // Once the task is closed, value 0 no longer brings the page back.
        Exp.CloseTask();
        Exp.HideTaskInfo(0);
        Assert.False(Shown("TaskInfoPage"));
        Exp.HideTaskInfo(7);
        Assert.True(Shown("TaskInfoPage"));
    }

    [Fact]
    public void StartingIsRefusedInAChaseElseItSetsTheTaskUp()
    {
        PoliceLevelCtl.level = 1;
        Start(1);
        Assert.True(Shown("UI/TaskNoStartTip"));
        Assert.False(Exp.IsInTask);
        PoliceLevelCtl.level = 0;
        // The target is cleared to check that the camera gets it back later: it is still null
        // after 14 frames and is the player after 16.
        PlayerController.instance.cam.target = null;
        Click(Page + "ButtonGroup/PlayButton");
        Assert.True(Exp.IsInTask && Exp.NOPeople && Exp.NoCar && Exp.NoPolice);
        Assert.False(Shown("DailyQuests/AllTASK_Point") || Shown("TaskInfoPage"));
        Assert.True(Shown("TaskUI/TaskTime"));
        Assert.Equal(1, Count("Task1(Clone)"));
        Assert.Equal(0, Find("Game/City").transform.childCount);
        Assert.False(Find("UI").GetComponent<Canvas>().enabled);
        Assert.Equal(100, Find("Player").GetComponent<HealthController>().health);
        Frames(14);
        Assert.Null(PlayerController.instance.cam.target);
        Frames(2);
        Assert.Same(Find("Player").transform, PlayerController.instance.cam.target);

        // The ad shows on the first start and then every third.
        for (int i = 0; i < 3; i++)
        {
            Exp.Task_Continue();
            Start(1);
        }
        // Splitting on "ShowAd" gives one more piece than there are matches. The start at 150 and
        // the three in the loop make four starts, and the ad shows on the first and fourth, so the
        // count is 2.
        Assert.Equal(2, output.ToString().Split("ShowAd").Length - 1);
    }

    [Fact]
    public void TheResultPagePaysTheStarLevelKeepsTheBestAndShowsTheStarsOneByOne()
    {
        Start(1);
        End(true, 2);
        Assert.True(Shown(Finish + "Completed"));
        Assert.False(Shown(Finish + "Failed"));
        Assert.Equal("01:15:42", TextOf(Finish + "TaskRate/TimeNum"));
        Assert.Equal("TaskOverFillstar2", Find(Finish + "TaskRate/StarFill").GetComponent<Animator>().state);
        Assert.Equal(4, Find(Finish + "TaskRewards/Content").transform.childCount - 1);
        // A two-star win pays 200 cash and one health kit.
        Assert.Equal((200, 1), (GlobalInf.cash, GlobalInf.healthKitNum));
        Assert.Equal(100, PlayerPrefs.GetInt("PLAYEREXP"));
        Assert.Equal(20, PlayerPrefs.GetInt("GANGPOINT1"));
        Assert.Equal(2, PlayerPrefs.GetInt("1TASKSTARSAVE"));
        Assert.True(Daily.DailyQuestInFoList[1].isComplete);
        // The time scale stays 0 while the result page is open; pressing retry sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Frames(9);
        // At 0.1 s per frame, star 1 lights between 0.9 s and 1.1 s and star 2 by 2.1 s. Star 3
        // never lights for a two-star run.
        Assert.False(Shown(Finish + "TaskRate/StarGet/StarGet1"));
        Frames(2);
        Assert.True(Shown(Finish + "TaskRate/StarGet/StarGet1"));
        Assert.False(Shown(Finish + "TaskRate/StarGet/StarGet2"));
        Frames(10);
        Assert.True(Shown(Finish + "TaskRate/StarGet/StarGet2"));
        Frames(20);
        Assert.False(Shown(Finish + "TaskRate/StarGet/StarGet3"));

        // A worse run keeps the best stars; a failure pays nothing and lights no star.
        Click(Finish + "RetryButton");
        End(true, 1);
        Frames(60);
        Assert.Equal(2, PlayerPrefs.GetInt("1TASKSTARSAVE"));
        Click(Finish + "RetryButton");
        End(false, 3);
        Assert.True(Shown(Finish + "Failed"));
        // Cash goes from 200 to 300, so the one-star run paid 100 and the failure paid nothing.
        Assert.Equal(300, GlobalInf.cash);
        Frames(200);
        Assert.False(Shown(Finish + "TaskRate/StarGet/StarGet1"));
    }

    [Fact]
    public void RetryMakesTheTaskAgainWithoutThePage()
    {
        Start(1);
        End(false, 0);
        // A failure removes the task clone, and retry creates it again.
        Assert.Equal(0, Count("Task1(Clone)"));
        Click(Finish + "RetryButton");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Count("Task1(Clone)"));
        Assert.False(Shown("TaskUI/TaskTip") || Shown("TaskInfoPage"));
        Assert.True(Exp.IsInTask && PlayerController.instance.moveCtl.enabled);
    }

    [Fact]
    public void LeavingRestoresThePlayerTheWorldAndTheSavedCar()
    {
        Start(1);
        Drive("Car", 1);
        PlayerPrefs.SetInt("PLAYERHEALTH", 60);
        GameController.instance.curMode.mode = GAMEMODE.NewGuide;
        Exp.ExitPos = new Vector3(5, 0, 5);
        Click("TaskUI/TaskTime/InfoButton");
        Click(Page + "ButtonGroup/CancelButton");
        Assert.Contains("UM_failLevel Task_1", output.ToString());
        Assert.Null(PlayerController.instance.car);
        Assert.Equal(-1, PlayerController.instance.GetComponent<Animator>().GetInteger("GetOnCar"));
        Assert.Equal(new Vector3(5, 0, 5), Find("Player").transform.position);
        Assert.Equal(60, Find("Player").GetComponent<HealthController>().health);
        Assert.False(Shown("TaskUI") || Exp.IsInTask || Exp.NOPeople);
        Assert.True(Shown("DailyQuests/AllTASK_Point") && Daily.isSearching);
        Assert.Equal(GAMEMODE.NORMAL, GameController.instance.curGameMode);
        // No CARINDEX is saved here, so leaving loads no main car. Setting it to 1 below makes
        // Continue spawn MainCar1.
        Assert.Empty(CarManage.instance.LoadMainCar);

        PlayerPrefs.SetInt("CARINDEX", 1);
        Start(2);
        End(true, 1);
        Click(Finish + "ContinueButton");
        Assert.Equal(1, GlobalInf.playerCarIndex);
        Assert.True(CarManage.instance.LoadMainCar[1].motorFlag);
        Assert.Equal(1, Count("MainCar1(Clone)"));
    }

    [Fact]
    public void ExperienceAndCompletedTasksAreKeptAcrossARestart()
    {
        Exp.AddExp(200);
        Exp.SetTaskComplelte(3);
        Reload();
        Frames(1);
        Assert.Equal(1, Exp.PlayerLevel);
        // Integer maths gives 39 * 100 / 248 = 3900 / 248, which is 15 after the fraction is
        // dropped.
        Assert.Equal((200 - 161) * 100 / 248, Exp.PlayerLevelPresent);
        Assert.True(Exp.IsCompeletedTask(3));
        Assert.False(Exp.IsCompeletedTask(2));
    }
}
