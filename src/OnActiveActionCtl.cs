using UnityEngine;

/// <summary>
/// A task point under "AllTASK_Point". When the player steps onto it outside a task, the task's
/// info page opens.
/// </summary>
public class OnActiveActionCtl : MonoBehaviour
{
    public int taskIndex;
    public float triggerDistanceSQR = 9f;
    private bool isPlayerOn = false;

    void Update()
    {
        bool isOn = ToolFunction.SqrDistance(transform.position, PlayerController.instance.transform.position) < triggerDistanceSQR;
        if (isOn && !isPlayerOn && !PlayerEXP.Instance.IsInTask)
        {
            PlayerEXP.Instance.StartTask(taskIndex);
        }
        isPlayerOn = isOn;
    }
}
