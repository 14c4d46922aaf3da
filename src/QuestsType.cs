using UnityEngine;

/// <summary>
/// Values are indices of DailyQuestsController.DailyQuestInFoList: 0 to 7 are the regular quests,
/// 8 is the "all done" quest.
/// </summary>
public enum QUESTSTYPE
{
    Race,
    Kill,
    Escort,
    Delivery,
    GetAway,
    Rescue,
    Chase,
    Shoot,
    AllDailyComplete
}

/// <summary>
/// On each task prefab: the daily quest the task counts for.
/// </summary>
public class QuestsType : MonoBehaviour
{
    public QUESTSTYPE type;
}
