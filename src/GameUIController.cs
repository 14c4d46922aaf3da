/*
 * Keeps the first instance as the singleton and holds UI links: the task result page, main camera,
 * pause panel and kit counters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour
{
    public static GameUIController instance;
    //任务结果界面
    public GameObject TaskTip;
    public Camera mainCam;
    public List<Transform> locateTargetList = new List<Transform>();
    public bool OnRightCar;
    public Text healthKitText;
    public Text toolKitText;
    public GameObject pauseUI;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Both counters copy the current GlobalInf count into text once, so they must be called again
    /// whenever the count changes.
    /// </summary>
    public void OnInitHealthKitNum()
    {
        healthKitText.text = GlobalInf.healthKitNum.ToString();
    }

    public void OnInitToolKitNum()
    {
        toolKitText.text = GlobalInf.toolKitNum.ToString();
    }

    public void QuitPauseUI()
    {
        pauseUI.SetActive(false);
    }
}
