using UnityEngine;

/// <summary>
/// The task page's iPad part: shown on an iPad, hidden on every other device.
/// </summary>
public class TaskInofIosShow : MonoBehaviour
{
    public static TaskInofIosShow Instance;
    public GameObject iosPart;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void OnEnable()
    {
        iosPart.SetActive(Platform.instance.curDeviceType == DeviceType.iPad);
    }
}
