using UnityEngine;

/// <summary>
/// The main UI; its GameObject holds the Canvas that tasks turn off.
/// </summary>
public class GTASystemInit : MonoBehaviour
{
    public static GTASystemInit Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}
