using System.Collections.Generic;
using UnityEngine;

public class CarManage : MonoBehaviour
{
    public static CarManage instance;
    //已加载的主车
    public Dictionary<int, CarController> LoadMainCar = new Dictionary<int, CarController>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Makes the car that CarPageControllor copied, under the player's car index.
    /// </summary>
    public void LoadCar()
    {
        GameObject car = Instantiate(CarPageControllor.Instance.curCarInfo.gameObject);
        LoadMainCar[GlobalInf.playerCarIndex] = car.GetComponent<CarController>();
    }
}
