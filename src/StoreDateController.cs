using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saves and loads the player's values with PlayerPrefs.
/// </summary>
public static class StoreDateController
{
    public static void SetCash()
    {
        PlayerPrefs.SetInt("CASH", GlobalInf.cash);
    }

    public static void SetGold()
    {
        PlayerPrefs.SetInt("GOLD", GlobalInf.gold);
    }

    public static void SetHealthKitNum(int num)
    {
        PlayerPrefs.SetInt("HEALTHKIT", num);
    }

    public static void SetToolKitNum(int num)
    {
        PlayerPrefs.SetInt("TOOLKIT", num);
    }

    /// <summary>
    /// Adds to the influence points saved under that id.
    /// </summary>
    public static void AddGangPointInfo(int id, int points)
    {
        PlayerPrefs.SetInt("GANGPOINT" + id, PlayerPrefs.GetInt("GANGPOINT" + id, 0) + points);
    }

    /// <summary>
    /// Loads the saved health into GlobalInf; full health when none is saved.
    /// </summary>
    public static void GetPlayerHealthVal()
    {
        GlobalInf.playerHealthVal = PlayerPrefs.GetInt("PLAYERHEALTH", 100);
    }

    /// <summary>
    /// Loads each car item's saved health into its car.
    /// </summary>
    public static void GetCarInfoList(List<CarItem> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].carInfo.health = PlayerPrefs.GetInt("CARHEALTH" + i, 100);
        }
    }

    /// <summary>
    /// The saved car index, -1 when the player has no car.
    /// </summary>
    public static int GetCarIndex()
    {
        return PlayerPrefs.GetInt("CARINDEX", -1);
    }
}
