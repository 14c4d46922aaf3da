/*
 * Keeps the first awakened menu in the static Instance; a later one leaves it unchanged.
 */
using UnityEngine;

public class UGUIMenu : MonoBehaviour
{
    public static UGUIMenu Instance;
    public AniUI aniUI;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}
