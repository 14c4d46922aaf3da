/*
 * Keeps the first instance as the singleton; ShowTaskNoStart puts the message in the tip text and
 * shows it, and this class never hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskTipsShow : MonoBehaviour
{
    public static TaskTipsShow Instance;
    public Text tipText;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ShowTaskNoStart(string message)
    {
        tipText.text = message;
        tipText.gameObject.SetActive(true);
    }
}
