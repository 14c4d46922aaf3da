/*
 * Checks the daily quest panel in a loaded scene. A new day enables four of the quests at index 0
 * to 7, each with a target from 1 to 3, and the all-done quest at index 8 has a target of 4.
 * Finishing a task counts toward its enabled quest up to the target and toward the all-done quest.
 * Claiming pays one reward tier, saves it and moves the item last. Reload checks what PlayerPrefs
 * keeps across a restart, and keys G and H roll a new panel or finish every task once.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyQuestTests : SceneTest
{
    const string Grid = "UI/DailyQuestsPanel/Grid";

    static Transform Item(int index) => Find(Grid).transform.GetChild(index);

    /// <summary>
    /// Index 8 is left out because it is the all-done quest, whose target of 4 matches the four
    /// rolled quests.
    /// </summary>
    static int[] Rolled() => Enumerable.Range(0, 8).Where(i => Daily.DailyQuestInFoList[i].isEnable).ToArray();

    [Fact]
    public void ANewDayRollsFourQuestsIntoThePanelAndTheSameDayLoadsThem()
    {
        var list = Daily.DailyQuestInFoList;
        int[] rolled = Rolled();
        Assert.Equal(4, rolled.Length);
        Assert.All(rolled, i => Assert.InRange(list[i].MaxCompleteCount, 1, 3));
        Assert.Equal(4, list[8].MaxCompleteCount);
        Click("UI/QuestButton");
        Assert.True(Shown("UI/DailyQuestsPanel"));
        var shown = Enumerable.Range(0, 4).Select(k => Item(k).Find("Description").GetComponent<Text>().text);
        // Both sides are sorted because only the set of descriptions is checked, not the order of
        // the items.
        Assert.Equal(rolled.Select(i => list[i].questDescription).OrderBy(d => d), shown.OrderBy(d => d));
        Assert.Same(list[8], Find("UI/DailyQuestsPanel/AllDailyComplete").GetComponent<DailyQuest>().dailyQuestsInFo);
        Click("UI/DailyQuestsPanel/CloseButton");
        Assert.False(Shown("UI/DailyQuestsPanel"));

        // Task i counts for quest i. The saved day is still read after the date format changed.
        Daily.FinishQuests(rolled[0]);
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Reload();
        Assert.Equal(rolled, Rolled());
        Assert.Equal(1, Daily.DailyQuestInFoList[rolled[0]].completeCount);

        // The same day number of another month is another day.
        PlayerPrefs.SetString("lastTime", DateTime.Now.AddMonths(-1).ToString(CultureInfo.InvariantCulture));
        Reload();
        Assert.Equal(0, Daily.DailyQuestInFoList.Sum(q => q.completeCount));
        Assert.Equal(4, Rolled().Length);
    }

    [Fact]
    public void FinishingTasksCountsTowardTheirQuestsAndTheAllDoneQuest()
    {
        SaveDay(2, 0, 1, 2, 4);
        var list = Daily.DailyQuestInFoList;
        // Task 5 is not among the rolled 0, 1, 2 and 4, so it counts nowhere; Race matches none of
        // them, while GetAway counts for quest 4.
        Daily.FinishQuests(5);
        Daily.FinishQuests(QUESTSTYPE.Race);
        Assert.Equal(0, list.Sum(q => q.completeCount));
        Daily.FinishQuests(QUESTSTYPE.GetAway);
        Assert.Equal(1, list[4].completeCount);

        Daily.FinishQuests(2);
        // One finish against a target of 2 leaves the quest open, so the red point stays off.
        Assert.False(Find("UI/QuestButton/RedPoint").activeSelf);
        Daily.FinishQuests(2);
        Daily.FinishQuests(2);
        Assert.True(list[2].isComplete);
        // The third finish leaves the count at the target of 2, and the all-done quest counts this
        // quest only once.
        Assert.Equal(2, list[2].completeCount);
        Assert.Equal(1, list[8].completeCount);
        Assert.Equal("2/2", Item(0).Find("Progress").GetComponent<Text>().text);
        Assert.True(Item(0).Find("ClaimButton").gameObject.activeSelf);
        Assert.True(Find("UI/QuestButton/RedPoint").activeSelf);

        // Quests 0, 1 and 4 each reach 2 here, so all four rolled quests are complete and the
        // all-done count reaches its target of 4.
        foreach (int task in new[] { 0, 0, 1, 1, 4 })
            Daily.FinishQuests(task);
        Assert.Equal(4, list[8].completeCount);
        Assert.True(list[8].isComplete);
        Assert.True(Find("UI/DailyQuestsPanel/AllDailyComplete/ClaimButton").activeSelf);
    }

    [Fact]
    public void ClaimingPaysTheTierOfTheTargetOnceAndMovesTheItemLast()
    {
        SaveDay(2, 0, 1, 2, 3);
        var quest = Daily.DailyQuestInFoList[1];
        // The amount is set negative on the tier expected to pay, and 400 in cash shows that tier
        // was paid with the sign dropped.
        quest.RewardList[1].reward_Coin = -400;
        Daily.FinishQuests(1);
        Daily.FinishQuests(1);
        Click("UI/QuestButton");
        Click(Grid + "/DailyQuestItem(Clone)/ClaimButton");

        // A target of 2 with three tiers pays the second tier, negative amounts as positive.
        Assert.Equal((400, 2, 2, 1), (GlobalInf.cash, GlobalInf.gold, GlobalInf.healthKitNum, GlobalInf.toolKitNum));
        Assert.Equal(400, PlayerPrefs.GetInt("CASH"));
        Assert.Equal("2", TextOf("UI/HealthKitText"));
        Assert.Equal(1, PlayerPrefs.GetInt("isGetReward1"));
        Assert.Same(quest.dailyQuest.transform, Item(3));
        Assert.False(Item(3).Find("ClaimButton").gameObject.activeSelf);
        Assert.False(Find("UI/QuestButton/RedPoint").activeSelf);
        Reload();
        Assert.True(Daily.DailyQuestInFoList[1].isGetReward);
    }

    [Fact]
    public void KeyGRollsANewPanelAndKeyHFinishesEveryTaskOnce()
    {
        Transform old = Item(0);
        EngineHost.Press(KeyCode.G);
        Frames(1);
        // The check uses == rather than Assert.Null, because a destroyed Object equals null only
        // through UnityEngine.Object's operator.
        Assert.True(old == null);
        Assert.Equal(4, Find(Grid).transform.childCount);
        Assert.Equal(4, Rolled().Length);

        EngineHost.Press(KeyCode.H);
        Frames(1);
        // H finishes each task once, so every rolled quest counts 1, whatever its target.
        Assert.All(Rolled(), i => Assert.Equal(1, Daily.DailyQuestInFoList[i].completeCount));
    }
}
