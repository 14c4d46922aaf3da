using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CarItem
{
    public CarController carInfo;
}

/// <summary>
/// The garage page: its car items and the car chosen to load.
/// </summary>
public class CarPageControllor : MonoBehaviour
{
    public static CarPageControllor Instance;
    public List<CarItem> itemCarList = new List<CarItem>();
    [HideInInspector]
    public CarController curCarInfo;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void CopyCarInfo(CarController info)
    {
        curCarInfo = info;
    }
}
