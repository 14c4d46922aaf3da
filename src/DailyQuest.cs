/*
 * One row of the daily quest panel. Awake routes its claim button to DailyQuestsController with
 * this row's quest data, and InitQuestInfo fills the icon and description before refreshing
 * progress and the button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One quest item of the daily quest panel.
/// </summary>
public class DailyQuest : MonoBehaviour
{
    public DailyQuestsInFo dailyQuestsInFo;
    public Image questImage;
    public Text descriptionText;
    public Text progressText;
    public Button claimButton;

    void Awake()
    {
        claimButton.onClick.AddListener(OnClaim);
    }

    void OnClaim()
    {
        DailyQuestsController.instance.OnClaimButtonDown(dailyQuestsInFo);
    }

    public void InitQuestInfo()
    {
        questImage.sprite = dailyQuestsInFo.questSprite;
        descriptionText.text = dailyQuestsInFo.questDescription;
        ReLoadQuestInfo();
    }

    //刷新进度和领取按钮
    public void ReLoadQuestInfo()
    {
        // Progress reads completeCount/MaxCompleteCount, such as 2/5, and the claim button shows
        // only while the quest is complete and its reward is not yet taken.
        progressText.text = dailyQuestsInFo.completeCount + "/" + dailyQuestsInFo.MaxCompleteCount;
        claimButton.gameObject.SetActive(dailyQuestsInFo.isComplete && !dailyQuestsInFo.isGetReward);
    }

    public void DestroyQuestItem()
    {
        Destroy(gameObject);
    }
}
