/*
 * Keeps the first instance as the singleton along with a list of the city's AI controllers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CitySenceController : MonoBehaviour
{
    public static CitySenceController instance;
    //城市里的AI人和车
    public List<AIController> aiList = new List<AIController>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ClearAI()
    {
        for (int i = 0; i < aiList.Count; i++)
        {
            Destroy(aiList[i].gameObject);
        }
        // The list is cleared after destroying the objects, so a later ClearAI finds nothing left
        // to destroy.
        aiList.Clear();
    }
}
