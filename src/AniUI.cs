using UnityEngine;

/// <summary>
/// The menu's animated panel.
/// </summary>
public class AniUI : MonoBehaviour
{
    public void CloseAni()
    {
        GetComponent<Animator>().Play("Close");
        gameObject.SetActive(false);
    }
}
