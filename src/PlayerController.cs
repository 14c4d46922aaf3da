using UnityEngine;

public enum PLAYERSTATE
{
}

public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;
    //驾驶的车，步行时为空
    public CarController car;
    public CameraFollow cam;
    public PlayerMovementCtl moveCtl;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void GetOffCarDone()
    {
        car = null;
        moveCtl.ReSetOffCarAnim();
    }

    /// <summary>
    /// Makes the player whole again for the next task and holds it still until the player chooses
    /// to retry or continue.
    /// </summary>
    public void ResetPlayer()
    {
        GetComponent<HealthController>().Reset();
        moveCtl.enabled = false;
    }
}
