/*
 * Gives the squared distance between two points, so no square root is taken.
 */
using UnityEngine;

public static class ToolFunction
{
    public static float SqrDistance(Vector3 a, Vector3 b)
    {
        return (a - b).sqrMagnitude;
    }
}
