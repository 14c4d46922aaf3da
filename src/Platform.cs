/*
 * Keeps the first instance as the singleton with its device type; IsAdFreeAndroid is static and
 * false until something sets it.
 */
using UnityEngine;

public enum DeviceType
{
    Android,
    iPhone,
    iPad
}

public class Platform : MonoBehaviour
{
    public static Platform instance;
    public DeviceType curDeviceType;
    //去广告未购买：这里没有购买
    public static bool IsAdFreeAndroid;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
