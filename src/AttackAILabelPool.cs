/*
 * Keeps the first instance as the singleton and scales world positions by mapScale onto the
 * minimap, so 0.5 halves each coordinate.
 */
using UnityEngine;

public class AttackAILabelPool : MonoBehaviour
{
    public static AttackAILabelPool instance;
    //世界坐标到小地图坐标的比例
    public float mapScale = 0.5f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public Vector3 ChangToMapLocalPos(Vector3 worldPos)
    {
        return worldPos * mapScale;
    }
}
