using System;
using UnityEngine;
using Xunit;

public class MinimapAndBossTests : SceneTest
{
    const string Points = "DailyQuests/AllTASK_Point/";

    static Vector3 Label(string point) => Find(Points + point + "/Label").transform.position;

    static void Move(string path, float x, float z) => Find(path).transform.position = new Vector3(x, 0, z);

    [Fact]
    public void LabelsSitOnTheMinimapAndPinToItsEdgeWhenThePlayerIsFar()
    {
        Frames(2);
        // Map position: world times the scale 0.5, plus (1000, -100, 20), at height -493.7.
        Assert.Equal(new Vector3(1015, -493.7f, 40), Label("Group1/Point0"));
        Assert.Equal(new Vector3(970, -493.7f, 10), Label("Group1/Point1"));

        // A static label is placed once: it keeps its offset from its point (1025 if placed again);
        // a moving one is placed every frame.
        Move(Points + "Group1/Point0", 50, 40);
        Move("Player", 280, 100);
        Move(Points + "Group2/Point2", 320, 100);
        Frames(2);
        Assert.Equal(new Vector3(1035, -493.7f, 40), Label("Group1/Point0"));
        Assert.Equal(new Vector3(1160, -493.7f, 70), Label("Group2/Point2"));

        // Beyond 160 units the label stays 158 units from the player toward its point.
        Vector3 player = new Vector3(1140, 0, 70);
        Vector3 pinned = Label("Group1/Point1") - new Vector3(0, -493.7f, 0);
        Assert.InRange(Math.Sqrt((pinned - player).sqrMagnitude), 78.5, 79);
        Assert.True(pinned.x < player.x);

        Move("Player", 0, 0);
        Frames(1);
        Assert.NotEqual(new Vector3(970, -493.7f, 10), Label("Group1/Point1"));
        Frames(1);
        Assert.Equal(new Vector3(970, -493.7f, 10), Label("Group1/Point1"));
    }

    [Fact]
    public void TheBossImageShowsOnlyOnAnIPadAndClosingRefreshesTheGangPanel()
    {
        GameObject bossInfo = Find("UI/GangPanel/BossInfo");
        Platform.instance.curDeviceType = DeviceType.iPad;
        bossInfo.SetActive(true);
        Assert.True(Shown("UI/GangPanel/BossInfo/BossImage"));
        StoreDateController.AddGangPointInfo(1, 30);
        StoreDateController.AddGangPointInfo(1, 5);
        bossInfo.SetActive(false);
        Assert.Equal("35", TextOf("UI/GangPanel/Points1"));

        Platform.instance.curDeviceType = DeviceType.Android;
        bossInfo.SetActive(true);
        Assert.False(Shown("UI/GangPanel/BossInfo/BossImage"));
    }
}
