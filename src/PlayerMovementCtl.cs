using UnityEngine;

public class PlayerMovementCtl : MonoBehaviour
{
    public static PlayerMovementCtl Instance;
    // "GetOnCar": >0 riding, <0 got off, 0 never in a car
    public Animator animaCtl;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ReSetOffCarAnim()
    {
        animaCtl.SetInteger("GetOnCar", -1);
    }
}
