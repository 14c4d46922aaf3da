using UnityEngine;

public class HealthController : MonoBehaviour
{
    public int health;

    /// <summary>
    /// Health goes back to GlobalInf.playerHealthVal, which the callers set or load just before.
    /// </summary>
    public void Reset()
    {
        health = GlobalInf.playerHealthVal;
    }
}
