/*
 * Keeps the first instance as the singleton and shows or hides a car's smoke child from the car's
 * health.
 */
using UnityEngine;

public class TempObjControllor : MonoBehaviour
{
    public static TempObjControllor instance;
    //车辆低于这个血量时冒烟
    public int smokeHealth = 30;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void CheckSmoke(GameObject car)
    {
        // The car needs a direct child named Smoke; with smokeHealth at 30, a car at 29 smokes and
        // one at 30 does not.
        car.transform.Find("Smoke").gameObject.SetActive(car.GetComponent<CarController>().health < smokeHealth);
    }
}
