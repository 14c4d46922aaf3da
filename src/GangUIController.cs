using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GangUIController : MonoBehaviour
{
    public static GangUIController Instance;
    //每个帮派的势力点
    public List<Text> gangPointTexts = new List<Text>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Shows the influence points that StoreDateController saved, one text a gang id.
    /// </summary>
    public void OnEnable()
    {
        for (int i = 0; i < gangPointTexts.Count; i++)
        {
            gangPointTexts[i].text = PlayerPrefs.GetInt("GANGPOINT" + i, 0).ToString();
        }
    }
}
