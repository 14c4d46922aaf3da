/*
 * Keeps the first instance as the singleton; TurnOnScreen shows the screen object, and this class
 * never hides it.
 */
using UnityEngine;

public class BlackScreen : MonoBehaviour
{
    public static BlackScreen instance;
    public GameObject screen;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    //黑屏遮住传送
    public void TurnOnScreen()
    {
        screen.SetActive(true);
    }
}
