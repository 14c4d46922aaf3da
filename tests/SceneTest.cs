using System;
using UnityEngine;
using Xunit;

// The game keeps static instances, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty PlayerPrefs and the scene that the host loads.</summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        PoliceLevelCtl.level = 0;
        GlobalInf.cash = GlobalInf.gold = GlobalInf.healthKitNum = GlobalInf.toolKitNum = 0;
        GameScene.Load();
    }

    public void Dispose() => EngineHost.Unload();

    protected static GameObject Find(string path) => EngineHost.Find(path);

    protected static void Frames(int count, float seconds = 0.1f)
    {
        for (int i = 0; i < count; i++)
            EngineHost.Frame(seconds);
    }
}
