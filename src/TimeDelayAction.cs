/*
 * Keeps the first instance as the singleton and counts a delay down each frame, then points the
 * camera at the player's car if there is one, otherwise at the player.
 */
using UnityEngine;

public class TimeDelayAction : MonoBehaviour
{
    public static TimeDelayAction Instance;
    private float continueTimer = 0f;
    private bool isWaiting = false;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    //seconds秒后切换摄像机
    public void SetContinue(float seconds)
    {
        // A new call restarts the countdown from the new value; zero or less fires on the next
        // Update.
        continueTimer = seconds;
        isWaiting = true;
    }

    void Update()
    {
        if (isWaiting)
        {
            continueTimer -= Time.deltaTime;
            if (continueTimer <= 0)
            {
                isWaiting = false;
                PlayerController.instance.cam.OnChangeTarget(PlayerController.instance.car != null);
            }
        }
    }
}
