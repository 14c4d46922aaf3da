/*
 * Keeps the first instance as the singleton; curGameMode reads through curMode, which starts as
 * NORMAL because that is the enum's first value.
 */
using UnityEngine;

public enum GAMEMODE
{
    NORMAL,
    NewGuide
}

[System.Serializable]
public class GameModeInfo
{
    public GAMEMODE mode;
}

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public GameModeInfo curMode = new GameModeInfo();

    public GAMEMODE curGameMode
    {
        get
        {
            return curMode.mode;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
