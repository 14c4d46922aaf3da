/*
 * Keeps the first instance as the singleton and holds a flag that a boss fight is going on.
 */
using UnityEngine;

public class BossController : MonoBehaviour
{
    public static BossController Instance;
    //Boss战进行中
    public bool IsInBoss;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}
