/*
 * Keeps the first instance as the singleton; DisablePlayerCarPos hides the minimap marker for the
 * player's car.
 */
using UnityEngine;

public class MiniMapController : MonoBehaviour
{
    public static MiniMapController Instance;
    public float x_add_border;
    public GameObject playerCarPos;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void DisablePlayerCarPos()
    {
        playerCarPos.SetActive(false);
    }
}
