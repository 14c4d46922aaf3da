using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static instances, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty PlayerPrefs and the scene that the host loads.</summary>
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(output);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        PoliceLevelCtl.level = 0;
        GlobalInf.cash = GlobalInf.gold = GlobalInf.healthKitNum = GlobalInf.toolKitNum = 0;
        GameScene.Load();
    }

    public void Dispose() => EngineHost.Unload();

    protected static DailyQuestsController Daily => DailyQuestsController.instance;
    protected static PlayerEXP Exp => PlayerEXP.Instance;

    protected static void Reload()
    {
        EngineHost.Unload();
        GameScene.Load();
    }

    /// <summary>Saves today's quests with that target, as a roll would, and starts again.</summary>
    protected static void SaveDay(int target, params int[] quests)
    {
        PlayerPrefs.DeleteAll();
        foreach (int i in quests)
        {
            PlayerPrefs.SetInt("isEnable" + i, 1);
            PlayerPrefs.SetInt("MaxCompleteCount" + i, target);
        }
        PlayerPrefs.SetInt("isEnable8", 1);
        PlayerPrefs.SetInt("MaxCompleteCount8", 4);
        PlayerPrefs.SetString("lastTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        Reload();
    }

    protected static GameObject Find(string path) => EngineHost.Find(path);

    protected static bool Shown(string path) => Find(path).activeInHierarchy;

    protected static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    protected static void Click(string path)
    {
        Assert.True(Shown(path), path + " is not shown");
        Find(path).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Gets into that car (null: gets off) as driving sets it.</summary>
    protected static void Drive(string car, int getOnCar)
    {
        PlayerController.instance.car = car == null ? null : Find(car).GetComponent<CarController>();
        PlayerController.instance.GetComponent<Animator>().SetInteger("GetOnCar", getOnCar);
    }

    protected static void Frames(int count, float seconds = 0.1f)
    {
        for (int i = 0; i < count; i++)
            EngineHost.Frame(seconds);
    }
}
