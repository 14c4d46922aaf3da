using UnityEngine;

/// <summary>
/// A car the player can drive.
/// </summary>
public class CarController : MonoBehaviour
{
    public bool motorFlag;
    public int health = 100;

    //玩家下车后不再驾驶
    public void OnDisableCar()
    {
        enabled = false;
    }
}
