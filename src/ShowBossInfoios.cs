/*
 * Each time it is enabled, shows the target image only when Platform reports an iPad; when
 * disabled, it calls GangUIController's OnEnable.
 */
using UnityEngine;

public class ShowBossInfoios : MonoBehaviour
{
    public Sprite Boss_Sprite;
    public UnityEngine.UI.Image targetImg;

    void OnEnable()
    {
        if (Platform.instance.curDeviceType == DeviceType.iPad)
        {
            targetImg.gameObject.SetActive(true);
        }
        else
        {
            targetImg.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        GangUIController.Instance.OnEnable();
    }
}
