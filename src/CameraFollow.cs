using UnityEngine;

/// <summary>
/// The camera rig that follows the player, or the car the player drives.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 10, -10);

    public void OnChangeTarget(bool toCar)
    {
        target = toCar ? PlayerController.instance.car.transform : PlayerController.instance.transform;
    }

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position + offset;
        }
    }
}
