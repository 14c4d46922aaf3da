/*
 * Runs a daily quest system that rolls a few quests each calendar day, keeps their progress in
 * PlayerPrefs, builds the quest panel and pays rewards on claim. Awake loads the saved state or
 * rolls a new set when the saved day differs from today, then lays out the panel and the red-point
 * badge. Update periodically looks for the nearest unfinished quest point within range, offers a
 * guide tip, and once the player confirms, points an arrow at it that switches between on-foot and
 * car modes. FinishQuests advances counts and re-derives the guide points, and the last list entry
 * tracks completing all daily quests.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.UI;

public class DailyQuestsController : MonoBehaviour {

    /// <summary>
    /// Set only by the first instance to wake; later instances keep the existing reference.
    /// </summary>
    public static DailyQuestsController instance;
    public GameObject guideTips;

    public GameObject dailyGuidePlayerArrow;
    public GameObject dailyGuideCarArrow;
    /// <summary>
    /// Together with isInMoto this records the riding mode last seen, so Update can spot a change
    /// between on foot and riding.
    /// </summary>
    private bool isInCar = false;
    private bool isInMoto = false;

    //进入载具延迟
    private float guideDelayTimer = 0f;
    /// <summary>
    /// Arrows are shown only once this is true; it is cleared on some mode changes, so the arrow
    /// hides until 2.5 seconds pass.
    /// </summary>
    private bool isDelayComplete = false;

    public GameObject guidingTips;
    public UnityEngine.UI.Button guideConfirmButton, guideCloseButton, guideCancleButton;
    /// <summary>
    /// Quest point the arrow aims at, chosen by GetClosestQuestPoint; null when no point is in
    /// range.
    /// </summary>
    private Transform guideTarget;
    //计时器CD
    public float dailyQuestWarningTimer = 0f, dailyQuestWarningCD = 100f;
    //检测范围
    public float dailyQuestWarningDistanceSQR = 5000f;
    //最小范围
    public float dailyQuestWarningMinDistanceSQR = 20f;
    /// <summary>
    /// True after the player confirms the tip; drives the distance checks and arrow steering in
    /// Update.
    /// </summary>
    private bool isShowGuide = false;
    /// <summary>
    /// Set on confirm so the first guiding frame reads the current riding mode without treating it
    /// as a change.
    /// </summary>
    private bool isFirstShowGuide = true;
    //存储所有任务点的List
    [HideInInspector]public List<Transform> taskPointsList = new List<Transform>();
    //存储可完成的任务点List
    [HideInInspector]public List<Transform> guidePointsList = new List<Transform>();
    /// <summary>
    /// Working copy of guidePointsList that GetClosestQuestPoint trims, so the source list keeps
    /// every point.
    /// </summary>
    [HideInInspector]public List<Transform> tempList = new List<Transform>();
    /// <summary>
    /// While false, Update starts no new search; DisableGuide clears it and EnableGuide or the
    /// reset paths set it again.
    /// </summary>
    public bool isSearching = true;
    public Transform dailyQuestGrid;
    //任务List
    //给每日任务特制列表
    [SerializeField]
    public List<DailyQuestsInFo>DailyQuestInFoList = new List<DailyQuestsInFo>();
    /// <summary>
    /// Quests rolled for today in index order; the last entry is always the all-complete quest
    /// bound to its fixed panel item.
    /// </summary>
    List<DailyQuestsInFo> DailyQuestList = new List<DailyQuestsInFo>();

    public GameObject dailyQuestsPanel;
    public GameObject allDailyCompleteQuestItem;
    public GameObject dailyQuestItem;
    public GameObject dailyCompleteRedPoint;

    /// <summary>
    /// Number of ordinary quests rolled per day; ResetCompleteTaskCount draws them from eight
    /// candidates, so it must stay at most 8.
    /// </summary>
    public int dailyQuestsCount = 4;

    bool isAllDailyQuestsComplete = false;
    /// <summary>
    /// Blocks new searches while a tip or guide is active.
    /// </summary>
    public bool isGuding = false;

    /// <summary>
    /// Day of the last roll, loaded from PlayerPrefs; it defaults to yesterday so a first run
    /// always rolls.
    /// </summary>
    DateTime lastTime;
	// Use this for initialization
	void Awake () {
        if(instance == null)
        {
            instance = this;
        }
        // Listeners are added here, so one instance wires them once per load.
        guideConfirmButton.onClick.AddListener(OnDailyQuestGuideConfirmButtonDown);
        guideCloseButton.onClick.AddListener(OnDailyQuestGuideCloseButtonDown);
        guideCancleButton.onClick.AddListener(OnDailyQuestGuideCancleButtonDown);

        taskPointsList = GetTaskPointsList();

        DateTime now = System.DateTime.Now;
        int nowTime = now.Day;

        // The saved time is written and read with the invariant culture, so the round trip does
        // not depend on device locale.
        lastTime = Convert.ToDateTime(PlayerPrefs.GetString("lastTime", System.DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        int historyTime = lastTime.Day;

        // Any difference in day, month or year counts as a new day, e.g. the 5th of March against
        // the 5th of February still rolls.
        if (nowTime != historyTime || now.Month != lastTime.Month || now.Year != lastTime.Year)
        {
            ResetCompleteTaskCount();
            isAllDailyQuestsComplete = false;
            
        }
        else
        {
            // Same day: restore the saved quests and skip the search if everything is already
            // done.
            InitQuests();
            isAllDailyQuestsComplete = false;
            if (isAllQuestsComplete())
            {
                isAllDailyQuestsComplete = true;
            }
        }

        // Must run after DailyQuestList is filled by either branch, since it walks that list.
        InitRewardIndex();
        
        // Starts the timer at 80% of the cooldown, so with the default 100 the first search comes
        // after about 20 seconds instead of 100.
        dailyQuestWarningTimer = 0.8f * dailyQuestWarningCD;
        UpdateGuidePointsList();
        // Seeds tempList from guidePointsList, because GetClosestQuestPoint removes entries from
        // tempList as it filters them.
        DeepCopy();
        InitDailyQuestsPanel();
        CheckComplete();
	}

    List<Transform> GetTaskPointsList()
    {
        // Collects grandchildren of the AllTASK_Point child: each child of it is a group and each
        // group's children are the points.
        List<Transform> tempList = new List<Transform>();
        Transform parent = transform.FindChild("AllTASK_Point");
        for (int i = 0; i < parent.childCount; i++)
        { 
            for (int k = 0; k < parent.GetChild(i).childCount; k++)
            {
                tempList.Add(parent.GetChild(i).GetChild(k));
            }
        }
        return tempList;
    }

	// Update is called once per frame
	void Update () {
        if (!isAllDailyQuestsComplete && !isGuding)
        {
            dailyQuestWarningTimer += Time.deltaTime;
            // Searches only when the cooldown has passed and no boss fight, other task or
            // new-player guide mode is active.
            if (isSearching && dailyQuestWarningTimer > dailyQuestWarningCD && !BossController.Instance.IsInBoss && !PlayerEXP.Instance.IsInTask && GameController.instance.curGameMode != GAMEMODE.NewGuide)
            {
                DeepCopy();
                // Refreshed tempList is filtered and scanned; a null result leaves the timer
                // running so the search repeats next frame.
                guideTarget = GetClosestQuestPoint();
                if(guideTarget != null)
                {
                    Debug.Log("FindSuceess");
                    SetDailyTaskTipsShow();
                    isSearching = false;
                    dailyQuestWarningTimer = 0;
                    isGuding = true;
                }
            }
        }

        if (isShowGuide)
        {
            // Leaving the range (sqrt 5000, about 70.7 units by default) drops the guide and sets
            // the timer to 90% of the cooldown, so a new search follows after about 10 seconds.
            if ((guideTarget.position - PlayerController.instance.transform.position).sqrMagnitude > dailyQuestWarningDistanceSQR)
            {
                isGuding = false;
                isShowGuide = false;
                isSearching = true;
                guidingTips.SetActive(false);
                dailyGuidePlayerArrow.SetActive(false);
                dailyGuideCarArrow.SetActive(false);
                guideTips.SetActive(false);
                dailyQuestWarningTimer = dailyQuestWarningCD * 0.9f;
            }
            // Reaching the point (within sqrt 20, about 4.5 units) ends the guide and restarts the
            // full cooldown.
            if ((guideTarget.position - PlayerController.instance.transform.position).sqrMagnitude < dailyQuestWarningMinDistanceSQR)
            {
                isGuding = false;
                isSearching = true;
                isShowGuide = false;
                guidingTips.SetActive(false);
                dailyGuidePlayerArrow.SetActive(false);
                dailyGuideCarArrow.SetActive(false);
                guideTips.SetActive(false);
               
                dailyQuestWarningTimer = 0;

            }

        }

        // Re-checked because either distance branch above may have cleared isShowGuide this frame.
        if(isShowGuide)
        {
            guideDelayTimer += Time.deltaTime;
            // Counts up only between arrow updates, because each arrow branch below resets
            // guideDelayTimer to zero while it is showing.
            if(!isDelayComplete && guideDelayTimer >= 2.5f)
            {
                isDelayComplete = true;
            }
            
            //每次开始第一次找目标时
            if (isFirstShowGuide)
            {
                // The Animator's "GetOnCar" integer is read as greater than zero for riding and
                // zero or less for on foot (less than zero after getting off a car).
                if (PlayerMovementCtl.Instance.animaCtl.GetComponent<Animator>().GetInteger("GetOnCar") > 0)
                {
                    // Riding mode is split by the car's motorFlag: motorbikes use the player arrow
                    // and other vehicles the car arrow.
                    if (PlayerController.instance.car.motorFlag)
                    {
                        isFirstShowGuide = false;
                        isInCar = true;
                        isInMoto = true;
                        isDelayComplete = true;
                        guideDelayTimer = 0;
                    }
                    else
                    {
                        isFirstShowGuide = false;
                        isInCar = true;
                        isInMoto = false;
                        isDelayComplete = true;
                        guideDelayTimer = 0;
                    }
                }
                else if(PlayerMovementCtl.Instance.animaCtl.GetComponent<Animator>().GetInteger("GetOnCar") <= 0)
                {
                    isFirstShowGuide = false;
                    isInCar = false;
                    isInMoto = false;
                    isDelayComplete = true;
                    guideDelayTimer = 0;
                }
            }
            else
            {
                //不是第一次检索时
                // 变化角色由人变车
                if (!isInCar && PlayerMovementCtl.Instance.animaCtl.GetComponent<Animator>().GetInteger("GetOnCar") > 0)
                {
                    if (PlayerController.instance.car.motorFlag)
                    {
                        isInCar = true;
                        isInMoto = true;
                        isDelayComplete = true; 
                        guideDelayTimer = 0;

                        dailyGuidePlayerArrow.SetActive(false);
                        dailyGuideCarArrow.SetActive(false);
                    }
                    else
                    {
                        isInCar = true;
                        isInMoto = false;
                        isDelayComplete = false;
                        guideDelayTimer = 0;

                        dailyGuidePlayerArrow.SetActive(false);
                        dailyGuideCarArrow.SetActive(false);
                    }

                }
                // 变化角色由车变人
                else if (isInCar && PlayerMovementCtl.Instance.animaCtl.GetComponent<Animator>().GetInteger("GetOnCar") < 0)
                {
                    isInMoto = false;
                    isInCar = false;
                    isDelayComplete = false;
                    guideDelayTimer = 0;

                    dailyGuidePlayerArrow.SetActive(false);
                    dailyGuideCarArrow.SetActive(false);
                }
            }
            

            // Exactly one arrow is kept active for the current mode, and each is flattened to yaw
            // only so it stays level.
            if(isDelayComplete && !isInCar && guideTarget!=null)
            {
                if (dailyGuideCarArrow.activeSelf)
                {
                    dailyGuideCarArrow.SetActive(false);
                }
                if (!dailyGuidePlayerArrow.activeSelf)
                {
                    dailyGuidePlayerArrow.SetActive(true);
                }
                dailyGuidePlayerArrow.transform.LookAt(guideTarget);
                dailyGuidePlayerArrow.transform.localEulerAngles = new Vector3(0, dailyGuidePlayerArrow.transform.localEulerAngles.y, 0);
                guideDelayTimer = 0;
            }
            else if(!isInMoto && isDelayComplete && isInCar && guideTarget!=null)
            {
                if (!dailyGuideCarArrow.activeSelf)
                {
                    dailyGuideCarArrow.SetActive(true);
                }
                if (dailyGuidePlayerArrow.activeSelf)
                {
                    dailyGuidePlayerArrow.SetActive(false);
                }
                dailyGuideCarArrow.transform.LookAt(guideTarget);
                dailyGuideCarArrow.transform.localEulerAngles = new Vector3(0, dailyGuideCarArrow.transform.localEulerAngles.y, 0); 
                guideDelayTimer = 0;
            }
            else if(isInMoto && isDelayComplete && isInCar && guideTarget != null)
            {
                if(dailyGuideCarArrow.activeSelf)
                {
                    dailyGuideCarArrow.SetActive(false);
                }
                if(!dailyGuidePlayerArrow.activeSelf)
                {
                    dailyGuidePlayerArrow.SetActive(true);
                }
                dailyGuidePlayerArrow.transform.LookAt(guideTarget);
                // Motorbike mode flattens world euler angles, while the other two branches flatten
                // local ones.
                dailyGuidePlayerArrow.transform.eulerAngles = new Vector3(0, dailyGuidePlayerArrow.transform.eulerAngles.y, 0); 
                guideDelayTimer = 0;
            }
        }

        // G rolls a new set of daily quests, sets their reward tiers and rebuilds the panel. H calls
        // FinishQuests once for every task index.
        if(Input.GetKeyDown(KeyCode.G))
        {
            ResetCompleteTaskCount();
            InitRewardIndex();
            InitDailyQuestsPanel();
        }
        if(Input.GetKeyDown(KeyCode.H))
        {
            for (int i = 0; i < PlayerEXP.Instance.TaskTempList.Count; i++)
            {
                FinishQuests(i);
            }
        }
	}


    //初始化
    void InitQuests()
    {
        // Reads every slot by list index; enabled slots join DailyQuestList in index order, which
        // keeps the all-complete slot last when it is the highest index.
        for(int i=0; i<DailyQuestInFoList.Count; i++)
        {
            DailyQuestInFoList[i].isEnable = PlayerPrefs.GetInt("isEnable" + i.ToString(), 0) == 1 ? true : false;
            DailyQuestInFoList[i].completeCount = PlayerPrefs.GetInt("completeCount" + i.ToString(), 0);
            DailyQuestInFoList[i].MaxCompleteCount = PlayerPrefs.GetInt("MaxCompleteCount" + i.ToString(), 0);
            DailyQuestInFoList[i].isGetReward = PlayerPrefs.GetInt("isGetReward" + i.ToString(), 0) == 1 ? true : false;
            if (DailyQuestInFoList[i].isEnable)
            {
                DailyQuestList.Add(DailyQuestInFoList[i]);
            }
            // Unrolled slots load a maximum of 0 with a count of 0, so they are also marked
            // complete here.
            if(DailyQuestInFoList[i].completeCount>=DailyQuestInFoList[i].MaxCompleteCount)
            {
                DailyQuestInFoList[i].isComplete = true;
            }
                
        }
    }

    public void OnQuestButtonDown()
    {
        dailyQuestsPanel.SetActive(true);
    }

    public void OnCloseButtonDown()
    {
        dailyQuestsPanel.SetActive(false);
    }




    void InitDailyQuestsPanel()
    {
        // A maximum of 0 on the last slot means no roll was saved, so a set is rolled before
        // building items.
        if(DailyQuestInFoList[DailyQuestInFoList.Count-1].MaxCompleteCount<=0)
        {
            ResetCompleteTaskCount();
        }
        // Every quest but the last gets a fresh item under the grid; the last binds to the fixed
        // all-complete item, so DailyQuestList must not be empty.
        for(int i=0; i<DailyQuestList.Count-1; i++)
        {
            GameObject go = Instantiate(dailyQuestItem, dailyQuestGrid);
            DailyQuestList[i].dailyQuest = go.GetComponent<DailyQuest>();
            DailyQuestList[i].dailyQuest.dailyQuestsInFo = DailyQuestList[i];
            DailyQuestList[i].dailyQuest.InitQuestInfo();
        }
        DailyQuestList[DailyQuestList.Count - 1].dailyQuest = allDailyCompleteQuestItem.GetComponent<DailyQuest>();
        allDailyCompleteQuestItem.GetComponent<DailyQuest>().dailyQuestsInFo = DailyQuestList[DailyQuestList.Count - 1];
        DailyQuestList[DailyQuestList.Count - 1].dailyQuest.InitQuestInfo();
        // Forces the last entry's type to AllDailyComplete.
        DailyQuestList[DailyQuestList.Count-1].type = QUESTSTYPE.AllDailyComplete;

        UpdateItemView();
    }

    public void OnClaimButtonDown(DailyQuestsInFo Info)
    {
        GetReward(Info);
        Info.isGetReward = true;
        // Saves under the quest type number, while InitQuests reads by list index, so a slot's
        // type must equal its index in DailyQuestInFoList.
        PlayerPrefs.SetInt("isGetReward"+((int)Info.type).ToString(), 1);
        Info.dailyQuest.ReLoadQuestInfo();
        UpdateItemView();
        CheckComplete();
        Debug.Log((int)Info.type);
        Debug.LogError(Info.RewardList[Info.rewardID].reward_Coin + "---" + Info.RewardList[Info.rewardID].reward_Gold + "----" + Info.RewardList[Info.rewardID].reward_healthkit + "----" + Info.RewardList[Info.rewardID].reward_toolkit);
    }


    //根据是否完成调节Item顺序
    void UpdateItemView()
    {
        // Claimable items move to the top and claimed ones to the bottom; others keep their place,
        // and the last item is skipped because it sits outside the grid.
        for(int i=0; i<DailyQuestList.Count-1; i++)
        {
            if(DailyQuestList[i].isComplete && !DailyQuestList[i].isGetReward)
            {
                DailyQuestList[i].dailyQuest.transform.SetAsFirstSibling();
            }
            else if(DailyQuestList[i].isGetReward)
            {
                DailyQuestList[i].dailyQuest.transform.SetAsLastSibling();
            }
        }
    }


    void CheckComplete()
    {
        // The badge shows while any quest, including the all-complete one, is complete but
        // unclaimed.
        for(int i=0; i<DailyQuestList.Count; i++)
        {
            if(DailyQuestList[i].isComplete && !DailyQuestList[i].isGetReward)
            {
                dailyCompleteRedPoint.SetActive(true);
                return;
            }
        }
        dailyCompleteRedPoint.SetActive(false);
    }



    string DailyQuestsDescription(QUESTSTYPE type)
    {
        return "HAHAHAHAHAHAHHAHAHAHA";
    }

    void InitRewardIndex()
    {
        for (int i = 0; i < DailyQuestList.Count; i++)
        {
            // Reward tier depends on how many completions the quest needs, worked out in
            // GetLisIndexOrder.
            DailyQuestList[i].rewardID = GetLisIndexOrder(DailyQuestList[i].RewardList.Count, DailyQuestList[i].MaxCompleteCount);
        }
    }

    void UpdateGuidePointsList()
    {
        if (guidePointsList.Count > 0)
        {
            guidePointsList.Clear();
        }
        // Each point maps through its taskIndex to a task object in PlayerEXP.TaskTempList, whose
        // QuestsType picks the slot; only enabled, unfinished slots keep the point.
        for (int i = 0; i < taskPointsList.Count; i++)
        {
            if (DailyQuestInFoList[(int)PlayerEXP.Instance.TaskTempList[taskPointsList[i].GetComponent<OnActiveActionCtl>().taskIndex].GetComponent<QuestsType>().type].isEnable&&
                !DailyQuestInFoList[(int)PlayerEXP.Instance.TaskTempList[taskPointsList[i].GetComponent<OnActiveActionCtl>().taskIndex].GetComponent<QuestsType>().type].isComplete)
            {
                guidePointsList.Add(taskPointsList[i]);
            }
        }
    }

    public void ChangePlayerStateTimely(PLAYERSTATE state)
    {
    }

    /// <summary>
    /// Confirming the tip starts guiding; isFirstShowGuide makes the next Update read the current
    /// riding mode.
    /// </summary>
    public void OnDailyQuestGuideConfirmButtonDown()
    {
        guideTips.SetActive(false);
        guidingTips.SetActive(true);
        isGuding = true;
        isShowGuide = true;
        isFirstShowGuide = true;
    }

    /// <summary>
    /// Ends the guide and restarts the full search cooldown.
    /// </summary>
    public void OnDailyQuestGuideCloseButtonDown()
    {
        isGuding = false;
        isShowGuide = false;
        isSearching = true;
        guidingTips.SetActive(false);
        guideTips.SetActive(false);
        dailyGuidePlayerArrow.SetActive(false);
        dailyGuideCarArrow.SetActive(false);
        dailyQuestWarningTimer = 0;
    }

    /// <summary>
    /// Same reset as the close button.
    /// </summary>
    public void OnDailyQuestGuideCancleButtonDown()
    {
        isGuding = false;
        isShowGuide = false;
        isSearching = true;
        guidingTips.SetActive(false);
        guideTips.SetActive(false);
        dailyGuidePlayerArrow.SetActive(false);
        dailyGuideCarArrow.SetActive(false);
        dailyQuestWarningTimer = 0;
    }

    public void ResetDailyGuide()
    {
        isShowGuide = false;
        isSearching = true;
        guidingTips.SetActive(false);
        dailyGuidePlayerArrow.SetActive(false);
        dailyGuideCarArrow.SetActive(false);
        guideTips.SetActive(false);
        isGuding = false;
        dailyQuestWarningTimer = 0;
    }

    public void SetDailyTaskTipsShow()
    {
        guideTips.SetActive(true);
    }

    public void EnableGuide()
    {
        ResetDailyGuide();
        
    }

    /// <summary>
    /// Unlike ResetDailyGuide this leaves isSearching false, so no search runs until EnableGuide is
    /// called.
    /// </summary>
    public void DisableGuide()
    {
        isShowGuide = false;
        isSearching = false;
        guidingTips.SetActive(false);
        dailyGuidePlayerArrow.SetActive(false);
        dailyGuideCarArrow.SetActive(false);
        guideTips.SetActive(false);
        isGuding = false;
    }

    Transform GetClosestQuestPoint()
    {
        Transform target = null;
        // Removing while iterating is handled by stepping i back so the shifted entry is not
        // skipped.
        for (int i = 0; i < tempList.Count; i++)
        {
            if((tempList[i].position-PlayerController.instance.transform.position).sqrMagnitude>dailyQuestWarningDistanceSQR)
            {
                tempList.Remove(tempList[i]);
                i--;
            }
        }
        if(tempList.Count==0)
        {
            return null;
        }
        else
        {
            target = tempList[0];
            for(int i=0; i<tempList.Count; i++)
            {
                // With >= a later point at equal distance wins a tie.
                if((target.position-PlayerController.instance.transform.position).sqrMagnitude>=(tempList[i].position-PlayerController.instance.transform.position).sqrMagnitude)
                {
                    target = tempList[i];
                }
            }
        }
        return target;
        
    }

    void DeepCopy()
    {
        tempList.Clear();
        for (int i = 0; i < guidePointsList.Count; i++)
        {
            tempList.Add(guidePointsList[i]);
        }
    }
    
    /// <summary>
    /// Rolls a fresh daily set: destroys the old grid items, clears every slot in memory and in
    /// PlayerPrefs, then enables new quests and saves today's time.
    /// </summary>
    void ResetCompleteTaskCount() 
    {

        if(DailyQuestList.Count>0)
        {
            // The last item is the fixed all-complete object, so it is reset rather than
            // destroyed.
            for(int i=0; i<DailyQuestList.Count-1; i++)
            {
                DailyQuestList[i].dailyQuest.DestroyQuestItem();
            }
        }
        DailyQuestList.Clear();
        for (int i = 0; i < DailyQuestInFoList.Count; i++)
        {
            DailyQuestInFoList[i].completeCount = 0;
            DailyQuestInFoList[i].isComplete = false;
            DailyQuestInFoList[i].isEnable = false;
            DailyQuestInFoList[i].isGetReward = false;

            PlayerPrefs.SetInt("MaxCompleteCount" + i.ToString(), 0);
            PlayerPrefs.SetInt("isEnable" + i.ToString(), 0);
            PlayerPrefs.SetInt("completeCount" + i.ToString(), 0);
            PlayerPrefs.SetInt("isGetReward"+i.ToString(), 0);
        }
 

        List<int> tempList = new List<int>();
        for (int i = 0; i < 8; i++)
        {
            tempList.Add(i);
        }

        // Draws without repeats: each pick is removed from the candidates, e.g. 4 picks from 0 to
        // 7 leave 4 candidates. Random.Range on ints excludes its upper bound, so maxCount is 1, 2
        // or 3.
        for (int i = 0; i < dailyQuestsCount; i++)
        {
            int temp = tempList[UnityEngine.Random.Range(0, tempList.Count)];
            int maxCount = UnityEngine.Random.Range(1, 4);


            DailyQuestInFoList[temp].MaxCompleteCount = maxCount;
            DailyQuestList.Add(DailyQuestInFoList[temp]);
            DailyQuestInFoList[temp].isEnable = true;

            //记录数据
            PlayerPrefs.SetInt("isEnable" + temp.ToString(), 1);
            PlayerPrefs.SetInt("MaxCompleteCount" + temp.ToString(), maxCount);

            tempList.Remove(temp);
        }

        // Slot 8 is the all-complete quest; it needs one completion per ordinary quest rolled.
        int allDailyCompleteTaskID = 8;
        DailyQuestInFoList[allDailyCompleteTaskID].isEnable = true;
        DailyQuestInFoList[allDailyCompleteTaskID].MaxCompleteCount = dailyQuestsCount;
        DailyQuestList.Add(DailyQuestInFoList[allDailyCompleteTaskID]);
        //完全日常任务记录数据
        PlayerPrefs.SetInt("isEnable"+ allDailyCompleteTaskID.ToString(), 1);
        PlayerPrefs.SetInt("MaxCompleteCount" + allDailyCompleteTaskID.ToString(),dailyQuestsCount);

        PlayerPrefs.SetString("lastTime", System.DateTime.Now.ToString(CultureInfo.InvariantCulture));

        isAllDailyQuestsComplete = false;

        // Rebuilds the guide points so the search uses the new set.
        UpdateGuidePointsList();
        DeepCopy();
    }


    /// <summary>
    /// The last entry of DailyQuestInFoList is treated as the all-complete quest, which matches
    /// slot 8 only when the list holds nine entries.
    /// </summary>
    public void FinishQuests(int taskID)
    {
        GameObject go = PlayerEXP.Instance.TaskTempList[taskID];
        QUESTSTYPE type = go.GetComponent<QuestsType>().type;
        int index = (int)type;
        Debug.Log(index);
        // Once complete the slot ignores further calls, so counts never pass the maximum.
        if (DailyQuestInFoList[index].isEnable && !DailyQuestInFoList[index].isComplete)
        {
            DailyQuestInFoList[index].completeCount += 1;

            PlayerPrefs.SetInt("completeCount" + index.ToString(), DailyQuestInFoList[index].completeCount);
            DailyQuestInFoList[index].dailyQuest.ReLoadQuestInfo();
            // Equality is hit exactly once per quest, so each quest adds one to the all-complete
            // counter, e.g. a quest needing 2 counts on its second finish.
            if (DailyQuestInFoList[index].completeCount == DailyQuestInFoList[index].MaxCompleteCount)
            {
                DailyQuestInFoList[index].isComplete = true;
                DailyQuestInFoList[DailyQuestInFoList.Count-1].completeCount += 1;
                PlayerPrefs.SetInt("completeCount"+(DailyQuestInFoList.Count - 1).ToString(), DailyQuestInFoList[DailyQuestInFoList.Count - 1].completeCount);
                DailyQuestInFoList[index].dailyQuest.ReLoadQuestInfo();
                DailyQuestInFoList[DailyQuestInFoList.Count - 1].dailyQuest.ReLoadQuestInfo();

                UpdateItemView();
                CheckComplete();
                if(isAllQuestsComplete())
                {
                    Debug.Log("allallallallallallall");
                    isAllDailyQuestsComplete = true;
                    DailyQuestInFoList[DailyQuestInFoList.Count - 1].isComplete = true;
                    DailyQuestInFoList[DailyQuestInFoList.Count - 1].dailyQuest.ReLoadQuestInfo();
                    UpdateItemView();
                    CheckComplete();
                }
            }
        }
        // Runs even when nothing changed, so guide points always reflect the current completion
        // state.
        UpdateGuidePointsList();
        DeepCopy();
    }

    public void FinishQuests(QUESTSTYPE type)
    {
        // Only the GetAway type is handled here; other types leave state unchanged.
        if (type == QUESTSTYPE.GetAway && DailyQuestInFoList[(int)type].isEnable && !DailyQuestInFoList[(int)type].isComplete)
        {
            DailyQuestInFoList[(int)type].completeCount += 1;

            PlayerPrefs.SetInt("completeCount" + ((int)type).ToString(), DailyQuestInFoList[(int)type].completeCount);
            DailyQuestInFoList[(int)type].dailyQuest.ReLoadQuestInfo();
            if (DailyQuestInFoList[(int)type].completeCount == DailyQuestInFoList[(int)type].MaxCompleteCount)
            {
                DailyQuestInFoList[(int)type].isComplete = true;
                DailyQuestInFoList[DailyQuestInFoList.Count - 1].completeCount += 1;
                PlayerPrefs.SetInt("completeCount" + (DailyQuestInFoList.Count - 1).ToString(), DailyQuestInFoList[DailyQuestInFoList.Count - 1].completeCount);
                DailyQuestInFoList[DailyQuestInFoList.Count - 1].dailyQuest.ReLoadQuestInfo();

                UpdateItemView();
                CheckComplete();
                if (isAllQuestsComplete())
                {
                    isAllDailyQuestsComplete = true;
                    DailyQuestInFoList[DailyQuestInFoList.Count - 1].isComplete = true;
                    DailyQuestInFoList[DailyQuestInFoList.Count - 1].dailyQuest.ReLoadQuestInfo();
                    UpdateItemView();
                    CheckComplete();
                }
            }
        }
    }


    int GetLisIndexOrder(int listCount, int maxCount)
    {
        // Chooses the reward tier: a single reward uses index 0, and otherwise the tier matches
        // the completions needed, e.g. 3 rewards and a maximum of 2 give index 1, while 2 rewards
        // and a maximum of 3 fall back to 0.
        if(listCount == 1)
        {
            return 0;
        }
        else if(listCount >= maxCount)
        {
            return maxCount - 1;
        }
        return 0;
    }

    //获取奖励
    void GetReward(DailyQuestsInFo Info)
    {
        
        // Math.Abs adds each configured amount as a positive value, and each total is saved
        // through StoreDateController right after it changes.
        GlobalInf.cash += Math.Abs(Info.RewardList[Info.rewardID].reward_Coin);

        StoreDateController.SetCash();

        GlobalInf.gold += Math.Abs(Info.RewardList[Info.rewardID].reward_Gold);
        StoreDateController.SetGold();
        GlobalInf.healthKitNum += Math.Abs(Info.RewardList[Info.rewardID].reward_healthkit);
        StoreDateController.SetHealthKitNum(GlobalInf.healthKitNum);
        GlobalInf.toolKitNum += Math.Abs(Info.RewardList[Info.rewardID].reward_toolkit);
        StoreDateController.SetToolKitNum(GlobalInf.toolKitNum);

        // Refreshes the kit counters shown on screen after the totals change.
        GameUIController.instance.OnInitHealthKitNum();
        GameUIController.instance.OnInitToolKitNum();
    }

    //判断是否完成所有任务
    bool isAllQuestsComplete()
    {
        // Skips the last entry, the all-complete quest itself; a list of zero or one entries
        // counts as all complete.
        for(int i=0; i<DailyQuestList.Count-1; i++)
        {
            if(!DailyQuestList[i].isComplete)
            {
                return false;
            }
        }
        return true;
    }
}


/// <summary>
/// Holds one daily quest slot's setup and progress; progress fields are saved to PlayerPrefs under
/// keys ending with the slot index.
/// </summary>
[System.Serializable]
public class DailyQuestsInFo
{
    public QUESTSTYPE type;
    public Sprite questSprite;
    public string questDescription;
    public bool isEnable = false;
    public bool isGetReward = false;
    /// <summary>
    /// Index into RewardList, set by InitRewardIndex.
    /// </summary>
    public int rewardID;
    /// <summary>
    /// Panel item bound to this slot; set only for slots in today's list by InitDailyQuestsPanel.
    /// </summary>
    public DailyQuest dailyQuest;
    public bool isComplete = false;
    public int completeCount = 0;
    public List<DailyQuestsReward> RewardList = new List<DailyQuestsReward>();
    /// <summary>
    /// Completions needed; the roll sets it to 1 to 3, or to the quest count for the all-complete
    /// slot.
    /// </summary>
    public int MaxCompleteCount = 1;
}

/// <summary>
/// One reward tier; GetReward adds coin, gold and kit amounts.
/// </summary>
[System.Serializable]
public class DailyQuestsReward
{
    public int reward_Coin;
    public int reward_Gold;
    public int reward_healthkit;
    public int reward_toolkit;
    public int reward_Exp;
    public int InFluence;
}
