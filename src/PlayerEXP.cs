/*
 * Stores the player's experience total and per-task progress in PlayerPrefs and runs the task
 * flow: the task info page with its per-star rewards, starting a task, retrying or leaving it, and
 * the result page. ShowTaskInfo sets CurTaskId. RealStartTask, Task_ReTry, ShowStar and the reward
 * builders then use it to index Task2017 and TaskTempList. ShowStar removes the spawned task
 * objects, grants the rewards for the stars earned, keeps the best star count and freezes time. It
 * also sets flags that LateUpdate turns into delayed star animations, so Start must have run first
 * to find those star objects. Level and progress percentage are worked out from TotalExp by
 * walking a cubic cost per level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Pathfinding.Serialization.JsonFx;
using UnityEngine.UI;
/// <summary>
/// One star tier of a task: the time shown for it and the rewards for reaching it. The info page
/// lists only positive rewards, while the result page lists any nonzero reward as its absolute
/// value.
/// </summary>
[Serializable]
public class BaseTaskInfo2017
{
    public int StarTime;
    public int reward_Coin;
    public int reward_Gold;
	public int reward_healthkit;
	public int reward_toolkit;
    public int reward_Exp;
	/// <summary>
	/// Shown with the InFluence_img sprite at the owning task's GangAreaIdx, and granted through
	/// StoreDateController.AddGangPointInfo keyed by the task's position in Task2017.
	/// </summary>
	public int InFluence;
}
/// <summary>
/// A task's position in Task2017 is the id used as CurTaskId, and it must match the prefab at the
/// same position in TaskTempList.
/// </summary>
[Serializable]
public class TaskInfo2017
{
    public int idx;
    public string TextTitle = "TaskOne";
    public string TaskText = "TaskOne";
    public int UnLock_Level;
    public int UnLock_Task_id;

	/// <summary>
	/// Index into InFluence_img, so it must be in range whenever any tier of this task has a
	/// nonzero InFluence.
	/// </summary>
	public int GangAreaIdx;
	
	/// <summary>
	/// Needs at least three entries: ShowTaskInfo reads indices 0 to 2, and the result page reads
	/// index stars minus one.
	/// </summary>
	[SerializeField]
	public List<BaseTaskInfo2017> LevelInfo_Show = new List<BaseTaskInfo2017>();
}
public class PlayerEXP : MonoBehaviour
{
    public bool IsInMenu;
    /// <summary>
    /// Decides which info-page button ShowButton shows and how HideTaskInfo reacts; RealStartTask
    /// and Task_ReTry set it and Task_Continue clears it.
    /// </summary>
    public bool IsInTask;
    [HideInInspector]
    bool IsLockedTask;
    
    /// <summary>
    /// Raised together with NoCar and NoPolice whenever a task prefab is spawned, and lowered
    /// together by Task_Continue.
    /// </summary>
    [HideInInspector]
    public bool NOPeople;
    [HideInInspector]
    public bool NoCar;
    [HideInInspector]
    public bool NoPolice;
    
    /// <summary>
    /// Awake assigns this only while it is empty, so a second PlayerEXP leaves the first one in
    /// place.
    /// </summary>
    [HideInInspector]
    public static PlayerEXP Instance;

    
    /// <summary>
    /// Cached copy of the stored total, used by the level and percent getters; Start and AddExp
    /// refresh it.
    /// </summary>
    [HideInInspector]
    public int TotalExp;
    [HideInInspector]
    public int TaskCountTime;
    /// <summary>
    /// Shown on the result page after the formatted TaskCountTime and a colon.
    /// </summary>
    [HideInInspector]
    public string TaskCountTimems;
      
    /// <summary>
    /// PlayerPrefs key for the total experience and also the prefix of the per-task completion
    /// flags, so task 3's flag lives under this key followed by 3.
    /// </summary>
    public const string ep = "PLAYEREXP";
    public const string ttk = "PLAYEREXPTASK";

    /// <summary>
    /// Task prefabs indexed by task id; the one at CurTaskId is instantiated into tempnow when a
    /// task starts or is retried.
    /// </summary>
    public List<GameObject> TaskTempList = new List<GameObject>();
    /// <summary>
    /// Objects registered during a task; ClearTaskTemp destroys them and empties the list.
    /// </summary>
    public List<GameObject> TaskTempList_small = new List<GameObject>();
    /// <summary>
    /// Hidden while a task runs and shown again by Task_Continue.
    /// </summary>
    public GameObject allTaskPoint;
    public GameObject tempTaskCar;

	/// <summary>
	/// Records that HideTaskInfo hid the page during a task, so button index 0 can bring it back.
	/// </summary>
	private bool isHideTaskInfoPanel = false;
    /// <summary>
    ///经验公式：(a * (i ^ 3 )+ b * (i ^ 2) + c * i + d))
    /// </summary>
    [Tooltip("经验公式：(a * (i ^ 3 )+ b * (i ^ 2) + c * i + d))")]
    public float expFormula_a;
    [Tooltip("经验公式：(a * (i ^ 3 )+ b * (i ^ 2) + c * i + d))")]
    public float expFormula_b;
    [Tooltip("经验公式：(a * (i ^ 3 )+ b * (i ^ 2) + c * i + d))")]
    public float expFormula_c;
    [Tooltip("经验公式：(a * (i ^ 3 )+ b * (i ^ 2) + c * i + d))")]
    public float expFormula_d;

    [SerializeField]
    public List<TaskInfo2017> Task2017 = new List<TaskInfo2017>();


    /// <summary>
    /// The running task's instantiated prefab, destroyed by DestroyTaskPrefab.
    /// </summary>
    GameObject tempnow;

    public GameObject TaskInfoPage;
    /// <summary>
    /// Index into Task2017 and TaskTempList, and also the key for the saved star record and the
    /// gang points granted.
    /// </summary>
    public int CurTaskId;
    /// <summary>
    /// Reward items cloned for the info page, destroyed at the start of the next ShowTaskInfo.
    /// </summary>
    List<GameObject> temp_reward = new List<GameObject>();
    /// <summary>
    /// Reward items cloned for the result page, destroyed at the start of the next ShowStar.
    /// </summary>
    List<GameObject> temp_reward_TaskOver = new List<GameObject>();




	public Sprite reward_Coin_img;
	public Sprite reward_Gold_img;
	public Sprite reward_healthkit_img;
	public Sprite reward_toolkit_img;
	public Sprite reward_Exp_img;
	public List<Sprite> InFluence_img = new List<Sprite>();
    /// <summary>
    /// On success ShowStar plays the three-star or two-star fill for 3 or 2 and the one-star fill
    /// for any other value; on failure it sets 0.
    /// </summary>
    public int CurStar = -1;
    /// <summary>
    /// Counts task starts in a cycle of three, and an ad is requested only when it is 0: starts 1,
    /// 4, 7 and so on request an ad, while the starts between only advance it (2 goes to 3, then
    /// back to 0).
    /// </summary>
    int TASKCLIKTime = 0;

    /// <summary>
    /// Position where ResetPlayer puts the player after a task; ExitEng is the rotation given to
    /// both the player and the camera rig.
    /// </summary>
    public Vector3 ExitPos = new Vector3(0, 0, 0);
    public Vector3 ExitEng = new Vector3(0, 0, 0); 

    /// <summary>
    /// Recomputed from TotalExp on every read, with no caching.
    /// </summary>
    public int PlayerLevel
    {
        get
        {
            return GetCurExplevel();
        }
    }

    public int PlayerLevelPresent
    {
        get
        {
            return GetCurExp_Percent();
        }
    }
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    /// <summary>
    /// Loads the stored experience and caches the result page's earned and unearned star objects.
    /// The paths must match the TaskTip hierarchy, or Find returns null and reading gameObject
    /// throws.
    /// </summary>
    void Start()
    {
        TotalExp = GetExp();
        s1 = GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRate/StarGet/StarGet1").gameObject;
        s2 = GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRate/StarGet/StarGet2").gameObject;
        s3 = GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRate/StarGet/StarGet3").gameObject;

        ns1 = GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRate/StarNotGet/StarNotGet1").gameObject;
        ns2 = GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRate/StarNotGet/StarNotGet2").gameObject;
        ns3 = GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRate/StarNotGet/StarNotGet3").gameObject;
    }
    /// <summary>
    /// Returns 0 when nothing has been stored yet.
    /// </summary>
    int GetExp()
    {
        return PlayerPrefs.GetInt(ep, 0);

    }

    /// <summary>
    /// Adds to the stored total and reloads TotalExp, so PlayerLevel reflects the new value at once.
    /// </summary>
    public void AddExp(int exp)
    {
        // Adds to the stored value rather than to TotalExp, so PlayerPrefs stays the source of
        // truth.
        PlayerPrefs.SetInt(ep, exp + GetExp());
        TotalExp = GetExp();


    }

    /// <summary>
    /// Starts at level 1 and subtracts each level's cost, the cubic truncated to int, while the
    /// remainder still covers it, then returns the level reached minus one. With a=0, b=0, c=100,
    /// d=0 the costs are 100, 200 and 300. A total of 350 pays 100 and 200, leaves 50, which is
    /// less than 300, and returns 2. The coefficients must give every level a positive cost for the
    /// loop to end.
    /// </summary>
    public int GetCurExplevel()
    {
        if (TotalExp == 0)
            return 0;
        int level = 1;
        int temp_sum_exp = TotalExp;
        while (temp_sum_exp >=
               (int) (expFormula_a * (level * level * level) + expFormula_b * (level * level) + expFormula_c * level + expFormula_d))
        {
            temp_sum_exp -=
                (int) (expFormula_a * (level * level * level) + expFormula_b * (level * level) + expFormula_c * level + expFormula_d);
            level++;
        }
        return level - 1;
    }

    /// <summary>
    /// Runs the same walk as GetCurExplevel, then gives the remainder as a percentage of the next
    /// level's cost, rounded down by integer division. With the costs above, 350 leaves 50 of 300,
    /// which gives 16.
    /// </summary>
    public int GetCurExp_Percent()
    {
        if (TotalExp == 0)
            return 0;
        int level = 1;
        int temp_sum_exp = TotalExp;
        while (temp_sum_exp >=
               (int) (expFormula_a * (level * level * level) + expFormula_b * (level * level) + expFormula_c * level + expFormula_d))
        {
            temp_sum_exp -=
                (int) (expFormula_a * (level * level * level) + expFormula_b * (level * level) + expFormula_c * level + expFormula_d);
            level++;
        }
        return temp_sum_exp * 100 /
               (int) (expFormula_a * (level * level * level) + expFormula_b * (level * level) + expFormula_c * level + expFormula_d);
    }

    /// <summary>
    /// Any value above zero under ep plus the id counts as complete; SetTaskComplelte writes 1
    /// under the same key.
    /// </summary>
    public bool IsCompeletedTask(int idx)
    {
        return PlayerPrefs.GetInt(ep + idx.ToString(), 0) > 0;
    }
    public void SetTaskComplelte(int idx)
    {
        PlayerPrefs.SetInt(ep + idx, 1);
    }
    
    /// <summary>
    /// Destroys each non-null entry at once with DestroyImmediate and removes it. Stepping i back
    /// after each RemoveAt keeps the loop reading index 0 until the list is empty.
    /// </summary>
    public void ClearTaskTemp()
    {
        for (int i = 0; i < Instance.TaskTempList_small.Count; i++)
        {
            GameObject go = Instance.TaskTempList_small[i];
            if (go != null)
            {
                DestroyImmediate(go);
            }
            Instance.TaskTempList_small.RemoveAt(i);
            i--;
        }
    }

    /// <summary>
    /// Cleared by ShowStar when a task ends.
    /// </summary>
    public List<AIController> TaskAiList = new List<AIController>();


    #region --------------
    //任务模块
    #region ------
    public void ShowTaskInfo(int idx)
    {
        // Rebuilds the info page for task idx: title, text, and for each of the three tiers its
        // formatted time and reward items. Task2017[idx] must exist and have at least three tiers.
        ShowButton();
        // Must be set before the rewards are built, because GetTaskRewardIn picks the influence
        // sprite through CurTaskId.
        CurTaskId = idx;
        preTaskId = CurTaskId;
        // Clones from the previous call are destroyed first, so reward rows do not pile up.
        for (int i = 0; i < temp_reward.Count; i++)
        {
            GameObject.Destroy(temp_reward[i].gameObject);
        }
        temp_reward.Clear();
        TaskInfoPage.SetActive(true);
        TaskInfoPage.transform.Find("Panel/TitleText").GetComponent<Text>().text = Task2017[CurTaskId].TextTitle;
        TaskInfoPage.transform.Find("Panel/TaskText").GetComponent<Text>().text = Task2017[CurTaskId].TaskText;

        for (int i = 0; i < 3; i++)
        {
            TaskInfoPage.transform.Find("Panel/Level" + (i + 1).ToString() + "/TimeText").GetComponent<Text>().text =
                UnityAllTools.GetTimeCount(Task2017[CurTaskId].LevelInfo_Show[i].StarTime);
            GetTaskRewardIn(Task2017[CurTaskId].LevelInfo_Show[i], TaskInfoPage.transform.Find("Panel/Level" + (i + 1).ToString() + "/TaskRewards"));
        }

        // Refreshes TaskInofIosShow, when one exists, after the page is filled and active.
        if (TaskInofIosShow.Instance != null)
        {
            TaskInofIosShow.Instance.OnEnable();
        }
    }

    /// <summary>
    /// Outside a task, any index closes the page. During a task, indices 1 to 4 hide it and mark it
    /// hidden, index 0 shows it only if it was hidden here, and any other index shows it and clears
    /// the mark.
    /// </summary>
    public void HideTaskInfo(int buttonIndex)
    {
		if (!IsInTask)
		{				
			TaskInfoPage.SetActive(false);
		}
		else if (IsInTask)
		{
			if (buttonIndex == 0)
			{
				if (isHideTaskInfoPanel)
				{
					TaskInfoPage.SetActive(true);
					isHideTaskInfoPanel = false;
				}
			}
			else if (buttonIndex == 1 || buttonIndex == 2 || buttonIndex == 3 || buttonIndex == 4)
			{
				TaskInfoPage.SetActive(false);
				isHideTaskInfoPanel = true;
			}
			else
			{
				TaskInfoPage.SetActive(true);
				isHideTaskInfoPanel = false;
			}
		}
    }

    /// <summary>
    /// Hides all three buttons first, then shows Cancel during a task or Play otherwise; TaskLock
    /// is never shown here.
    /// </summary>
    void ShowButton()
    {
        TaskInfoPage.transform.Find("Panel/ButtonGroup/PlayButton").gameObject.SetActive(false);
        TaskInfoPage.transform.Find("Panel/ButtonGroup/CancelButton").gameObject.SetActive(false);
        TaskInfoPage.transform.Find("Panel/ButtonGroup/TaskLock").gameObject.SetActive(false);
        if (IsInTask)
        {
            TaskInfoPage.transform.Find("Panel/ButtonGroup/CancelButton").gameObject.SetActive(true);
        }
        else
        {
            TaskInfoPage.transform.Find("Panel/ButtonGroup/PlayButton").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Adds one item for each positive reward, in a fixed order: coin, gold, health kit, tool kit,
    /// experience, influence.
    /// </summary>
    void GetTaskRewardIn(BaseTaskInfo2017 temp, Transform parentTran)
    {
        if (temp.reward_Coin > 0)
        {
            SetRewardT(parentTran, temp.reward_Coin, reward_Coin_img);
        }
        if (temp.reward_Gold > 0)
        {
            SetRewardT(parentTran, temp.reward_Gold, reward_Gold_img);
        }
		if (temp.reward_healthkit > 0)
		{
			SetRewardT(parentTran, temp.reward_healthkit, reward_healthkit_img);
		}

		if (temp.reward_toolkit > 0)
		{
			SetRewardT(parentTran, temp.reward_toolkit, reward_toolkit_img);
		}

		if (temp.reward_Exp > 0)
		{
			SetRewardT(parentTran, temp.reward_Exp, reward_Exp_img);
		}

		if (temp.InFluence > 0)
		{
			SetRewardT(parentTran, temp.InFluence, InFluence_img[Task2017[CurTaskId].GangAreaIdx]);
		}
    }

    /// <summary>
    /// Tracks each clone in temp_reward so it is destroyed later. Local scale is reset because
    /// setting transform.parent keeps the world scale.
    /// </summary>
    void SetRewardT(Transform parentTran, int value, Sprite img)
    {
		Transform tempT = GetTaskRewardPrefab();
        tempT.gameObject.SetActive(true);
        temp_reward.Add(tempT.gameObject);
        tempT.parent = parentTran;
        tempT.Find("Image").GetComponent<Image>().sprite = img;
        tempT.Find("Text").GetComponent<Text>().text = "X" + value.ToString();
        tempT.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Every tier clones Reward1 under Level1, so that object must stay under TaskInfoPage.
    /// </summary>
    Transform GetTaskRewardPrefab()
    {
        return Instantiate(TaskInfoPage.transform.Find("Panel/Level1/TaskRewards/Reward1"));
    }

    #endregion
    #region -----
    //任务开始模块
    public void StartTask(int idx)
    {
        // Turning the page off and on makes its components' OnEnable run again even when the page
        // was already open.
        TaskInfoPage.SetActive(false);
        TaskInfoPage.SetActive(true);
        ShowTaskInfo(idx);
    }

    /// <summary>
    /// Refuses to start while the police level is above zero. Otherwise it removes the player's
    /// cars, resets health, hides the task points and the guide, and shows the task HUD. It then
    /// spawns the prefab for CurTaskId, clears city AI and hides the GTASystemInit canvas.
    /// </summary>
    public void RealStartTask()
    {
	    //判断是否被警察追捕
		if (PoliceLevelCtl.level > 0)	//如果被追捕
		{
			TaskTipsShow.Instance.ShowTaskNoStart("You have to escape from police chase\nbefore entering a task");
			return;
		}
	
        //管卡计时 判断广告响应
        if (TASKCLIKTime == 0)
        {
            // Ad-free Android skips the ad, but the counter still advances.
            if (!Platform.IsAdFreeAndroid)
            {
                RiseSdk.Instance.ShowAd("passlevel");
            }
            TASKCLIKTime++;
        }
        else
        {
            TASKCLIKTime++;
            if (TASKCLIKTime >= 3)
            {
                TASKCLIKTime = 0;
            }
        }
        //初始化
        //玩家角色资源回收
        CloseAllMainCar();
        MiniMapController.Instance.DisablePlayerCarPos();
        GlobalInf.playerHealthVal = 100;
        PlayerController.instance.gameObject.GetComponent<HealthController>().Reset();
        allTaskPoint.SetActive(false);
        //关闭guide
        DailyQuestsController.instance.DisableGuide();
        CloseTask();
        IsInTask = true;
        GameUIController.instance.TaskTip.transform.parent.gameObject.SetActive(true);
        GameUIController.instance.TaskTip.transform.parent.Find("TaskTime").gameObject.SetActive(true);
        //开启任务特有

		string eventNameStartLevel = "Task_" + CurTaskId.ToString();
		RiseSdk.Instance.UM_startLevel(eventNameStartLevel);
		
        // CurTaskId was set by the ShowTaskInfo call that came before and must index TaskTempList.
        tempnow = Instantiate(TaskTempList[CurTaskId]);
        CitySenceController.instance.ClearAI();
        NOPeople = true;
        NoCar = true;
        NoPolice = true;
        GTASystemInit.Instance.gameObject.GetComponent<Canvas>().enabled = false;
        TimeDelayAction.Instance.SetContinue(1.5f);	//1.5s后切换摄像机
		GameUIController.instance.OnRightCar = false;       
    }
    public void CloseTask()
    {
        TaskInfoPage.SetActive(false);
    }

    /// <summary>
    /// PassLevel is a 0-based tier index. Every amount goes through Math.Abs, so a negative
    /// configured value still adds. Each currency is saved through StoreDateController right after
    /// it changes, and the HUD kit counters are refreshed last.
    /// </summary>
    void Task_Reward(int PassLevel)
    {
        GlobalInf.cash += Math.Abs(Task2017[CurTaskId].LevelInfo_Show[PassLevel].reward_Coin);
        StoreDateController.SetCash();
        GlobalInf.gold += Math.Abs(Task2017[CurTaskId].LevelInfo_Show[PassLevel].reward_Gold);
        StoreDateController.SetGold();

        Instance.AddExp(Math.Abs(Task2017[CurTaskId].LevelInfo_Show[PassLevel].reward_Exp));

		GlobalInf.healthKitNum += Math.Abs(Task2017[CurTaskId].LevelInfo_Show[PassLevel].reward_healthkit);
		StoreDateController.SetHealthKitNum(GlobalInf.healthKitNum);

		GlobalInf.toolKitNum += Math.Abs(Task2017[CurTaskId].LevelInfo_Show[PassLevel].reward_toolkit);
		StoreDateController.SetToolKitNum(GlobalInf.toolKitNum);

		StoreDateController.AddGangPointInfo(CurTaskId, Math.Abs(Task2017[CurTaskId].LevelInfo_Show[PassLevel].InFluence));
		
		GameUIController.instance.OnInitHealthKitNum();
		GameUIController.instance.OnInitToolKitNum();
    }

    /// <summary>
    /// Destroys main cars in slots 0 to 5, then the registered task objects, then the task prefab.
    /// Assets are unloaded and a GC forced only when a prefab existed.
    /// </summary>
    void DestroyTaskPrefab()
    {
        for (int i = 0; i < 6; i++)
        {
            if (CarManage.instance.LoadMainCar.ContainsKey(i))
            {
                GameObject.Destroy(CarManage.instance.LoadMainCar[i].gameObject);
                CarManage.instance.LoadMainCar.Remove(i);
            }
        }
        ClearTaskTemp();

        if (tempnow != null)
        {
            GameObject.Destroy(tempnow.gameObject);
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }

    /// <summary>
    /// Unlike DestroyTaskPrefab, this always unloads unused assets and forces a GC.
    /// </summary>
    public void ClearRagDollPool()
    {
        ClearTaskTemp();
        TaskTempList_small.Clear();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Starts the current task again from the result page: it restores time scale, closes the pause
    /// UI and the result tip, resets health and spawns the prefab for the same CurTaskId. Unlike
    /// RealStartTask it does not remove cars, clear AI or request an ad, and its camera switch
    /// comes after 1.8 s.
    /// </summary>
    public void Task_ReTry()
    {
        Time.timeScale = 1;
        GameUIController.instance.QuitPauseUI();
        GameUIController.instance.TaskTip.gameObject.SetActive(false);
        GlobalInf.playerHealthVal = 100;
        PlayerController.instance.gameObject.GetComponent<HealthController>().Reset();
        IsInTask = true;
        GameUIController.instance.TaskTip.transform.parent.gameObject.SetActive(true);
        GameUIController.instance.TaskTip.transform.parent.Find("TaskTime").gameObject.SetActive(true);

		string eventNameStartLevel = "Task_" + CurTaskId.ToString();
		RiseSdk.Instance.UM_startLevel(eventNameStartLevel);
		
        tempnow = Instantiate(TaskTempList[CurTaskId]);
        NOPeople = true;
        NoCar = true;
        NoPolice = true;
        PlayerController.instance.moveCtl.enabled = true;
        GTASystemInit.Instance.gameObject.GetComponent<Canvas>().enabled = false;
        TimeDelayAction.Instance.SetContinue(1.8f);
    }

    /// <summary>
    /// Leaves task mode for free roam. It reports UM_failLevel for the current task, moves the
    /// player to ExitPos, reloads stored health, gets the player out of any car, hides the task
    /// HUD, clears the No flags and sets NORMAL mode. It then reloads the saved car list.
    /// </summary>
    public void Task_Continue()
    {
		string eventNameFailLevel = "Task_" + CurTaskId.ToString();
		RiseSdk.Instance.UM_failLevel(eventNameFailLevel);

        MiniMapController.Instance.x_add_border = 0;
        ResetPlayer();
        Time.timeScale = 1;
        allTaskPoint.SetActive(true);
        StoreDateController.GetPlayerHealthVal();
        PlayerController.instance.gameObject.GetComponent<HealthController>().Reset();
        GameUIController.instance.QuitPauseUI();
		Instance.IsInTask = false;
		
		if (PlayerController.instance.car != null)
		{
			PlayerController.instance.car.OnDisableCar();	//这一句将会使层级转为0，导致TIP无法关闭，所以放到箭头上面
			PlayerController.instance.cam.OnChangeTarget(false);
			PlayerMovementCtl.Instance.ReSetOffCarAnim();
			PlayerController.instance.GetOffCarDone();	//这一句会导致LoadMainCar的Key无法访问
			GlobalInf.playerCarIndex = -1;
			GameUIController.instance.locateTargetList.Clear();
		}
		
        GameUIController.instance.TaskTip.gameObject.SetActive(false);
        GameUIController.instance.TaskTip.transform.parent.gameObject.SetActive(false);
        GameUIController.instance.TaskTip.transform.parent.Find("TaskTime").gameObject.SetActive(false);
        PlayerController.instance.moveCtl.enabled = true;
        NOPeople = false;
        NoCar = false;
        NoPolice = false;
        GameController.instance.curMode.mode = GAMEMODE.NORMAL;

        foreach (int key in CarManage.instance.LoadMainCar.Keys)
        {
            TempObjControllor.instance.CheckSmoke(CarManage.instance.LoadMainCar[key].gameObject);
        }
        
        StoreDateController.GetCarInfoList(CarPageControllor.Instance.itemCarList);
        // Read back from storage after being cleared above; -1 means no car is selected, so none
        // is loaded.
        GlobalInf.playerCarIndex = StoreDateController.GetCarIndex();
        if (GlobalInf.playerCarIndex != -1)
        {
            CarPageControllor.Instance.CopyCarInfo(CarPageControllor.Instance.itemCarList[GlobalInf.playerCarIndex].carInfo);
            CarManage.instance.LoadCar();
        }
        DailyQuestsController.instance.EnableGuide();
    }

    /// <summary>
    /// Cleanup runs first: player reset, AI list, task objects and cars. Then the finish animation
    /// restarts, old result rewards are removed and the run time is shown. On success it plays the
    /// star fill, grants and lists the tier's rewards, keeps the best star count and finishes the
    /// daily quest; on failure CurStar becomes 0. Time is frozen last, so the star reveal depends
    /// on unscaled time in LateUpdate.
    /// </summary>
    public void ShowStar(bool success)
    {
        PlayerController.instance.ResetPlayer();
        TaskAiList.Clear();
        DestroyTaskPrefab();
        TaskTempList_small.Clear();
        if (UGUIMenu.Instance != null)
        {
            UGUIMenu.Instance.aniUI.CloseAni();
        }
        GameUIController.instance.TaskTip.gameObject.SetActive(true);
        GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage").GetComponent<Animator>().Play("TaskFinishPage", 0, 0);

        CloseTask();

        for (int i = 0; i < temp_reward_TaskOver.Count; i++)
        {
            GameObject.Destroy(temp_reward_TaskOver[i].gameObject);
        }
        temp_reward_TaskOver.Clear();
        GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRate/TimeNum").GetComponent<Text>().text = UnityAllTools.GetTimeCount(TaskCountTime) + ":" + TaskCountTimems;
        GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/Failed").gameObject.SetActive(false);
        GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/Completed").gameObject.SetActive(false);
        if (success)
        {
            GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/Completed").gameObject.SetActive(true);
            starfill =
                GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRate/StarFill")
                    .transform.GetComponent<Animator>();
            if (CurStar == 3)
            {
                    starfill.Play("TaskOverFillstar3", 0, 0);
            }
            else if (CurStar == 2)
            {
                    starfill.Play("TaskOverFillstar2", 0, 0);
            }
            else
            {
                    starfill.Play("TaskOverFillstar", 0, 0);
            }
            ShowTaskOverReward(CurStar);
            // Task 4's best is stored under 4TASKSTARSAVE, and a lower later score never
            // overwrites it.
            string taskPrefKey = CurTaskId.ToString() + "TASKSTARSAVE";
            int taskPrefStarCur = PlayerPrefs.GetInt(taskPrefKey, 0);
            if (CurStar > taskPrefStarCur)
                PlayerPrefs.SetInt(taskPrefKey, CurStar);

            DailyQuestsController.instance.FinishQuests(CurTaskId);
        }
        else
        {
            GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/Failed").gameObject.SetActive(true);
            CurStar = 0;
        }
        ShowTaskOverStar(CurStar);
        Time.timeScale = 0;
    }
    /// <summary>
    /// Stars 1 to 3 map to tier indices 0 to 2, so 2 stars show and grant LevelInfo_Show[1]; zero
    /// or fewer stars grant nothing.
    /// </summary>
    private void ShowTaskOverReward(int starnum)
    {
        if (starnum <= 0)
            return;
        GetTaskReward_OverIn(Task2017[CurTaskId].LevelInfo_Show[starnum - 1],GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRewards/Content"));
        Task_Reward(starnum - 1);
    }

    /// <summary>
    /// Tests for nonzero rather than positive, so negative values are listed too. SetRewardT_over
    /// shows them as absolute values, matching the Math.Abs in Task_Reward.
    /// </summary>
    void GetTaskReward_OverIn(BaseTaskInfo2017 temp, Transform parentTran)
    {
        if (temp.reward_Coin != 0)
        {
            SetRewardT_over(parentTran, temp.reward_Coin, reward_Coin_img);
        }
        if (temp.reward_Gold != 0)
        {
            SetRewardT_over(parentTran, temp.reward_Gold, reward_Gold_img);
        }
        if (temp.reward_healthkit != 0)
        {
            SetRewardT_over(parentTran, temp.reward_healthkit, reward_healthkit_img);
        }

		if (temp.reward_toolkit != 0)
		{
			SetRewardT_over(parentTran, temp.reward_toolkit,  reward_toolkit_img);
		}

		if (temp.reward_Exp != 0)
		{
			SetRewardT_over(parentTran, temp.reward_Exp, reward_Exp_img);
		}

		if (temp.InFluence != 0)
		{
			SetRewardT_over(parentTran, temp.InFluence, InFluence_img[Task2017[CurTaskId].GangAreaIdx]);
		}
    }
    /// <summary>
    /// Same as SetRewardT, except that clones go into temp_reward_TaskOver and negative values are
    /// shown without their sign.
    /// </summary>
    void SetRewardT_over(Transform parentTran, int value, Sprite img)
    {
        if (value < 0)
            value = -value;
        Transform tempT = GetTaskReward_OVERPrefab();
        tempT.gameObject.SetActive(true);
        temp_reward_TaskOver.Add(tempT.gameObject);
        tempT.parent = parentTran;
        tempT.Find("Image").GetComponent<Image>().sprite = img;
        tempT.Find("Text").GetComponent<Text>().text = "X" + value.ToString();
        tempT.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Each item is cloned from RewardItem inside the same Content, so that object must stay there.
    /// </summary>
    Transform GetTaskReward_OVERPrefab()
    {
        return Instantiate(GameUIController.instance.TaskTip.transform.Find("Panel/TaskFinishPage/Panel/TaskRewards/Content/RewardItem"));
    }

    /// <summary>
    /// Animator of StarFill, looked up again on each successful ShowStar.
    /// </summary>
    private Animator starfill;
    /// <summary>
    /// 显示星星的时间
    /// </summary>
    public float star1DelayTime = 1;
    /// <summary>
    /// These are measured on one shared timer, so they are absolute times from the reveal start,
    /// not gaps between stars.
    /// </summary>
    public float star2DelayTime = 2;
    public float star3DelayTime = 3;
    /// <summary>
    /// 显示星星的计时器
    /// </summary>
    private float showStarTimer;
    /// <summary>
    /// overUI的星星显示
    /// </summary>
    private void ShowTaskOverStar(int starNum)
    {
        // Hides the earned stars, then flags the first starNum of them for LateUpdate; any value
        // other than 1, 2 or 3 flags none, so a failed run shows no stars.
        s1.SetActive(false);
        s2.SetActive(false);
        s3.SetActive(false);

        if (starNum == 1)
        {
            isShowStar1 = true;
        }
        else if (starNum == 2)
        {
            isShowStar1 = true;
            isShowStar2 = true;
        }
        else if (starNum == 3)
        {
            isShowStar1 = true;
            isShowStar2 = true;
            isShowStar3 = true;
        }
        showStarTimer = 0;
    }


    


    /// <summary>
    /// Pending-reveal flags; LateUpdate clears each one once its star is shown.
    /// </summary>
    private bool isShowStar1 = false;
    private bool isShowStar2 = false;
    private bool isShowStar3 = false;
    private GameObject ns1;
    private GameObject ns2;
    private GameObject ns3;
    GameObject s1;
    GameObject s2;
    GameObject s3;

    /// <summary>
    /// Copy of the last task id opened by ShowTaskInfo.
    /// </summary>
    public int preTaskId = -1;

    void LateUpdate()
    {
        // unscaledDeltaTime is used because timeScale is 0 while the result page is open, and
        // deltaTime would then stay 0 so the stars would never appear.
        if (isShowStar1 || isShowStar2 || isShowStar3)
            showStarTimer += Time.unscaledDeltaTime;
        // With the default delays, three stars appear just after 1 s, 2 s and 3 s of unscaled
        // time; each check uses strict greater-than.
        if (isShowStar1 && showStarTimer > star1DelayTime)
        {
            ShowStar1();
            isShowStar1 = false;
        }
        if (isShowStar2 && showStarTimer > star2DelayTime)
        {
            ShowStar2();
            isShowStar2 = false;
        }
        if (isShowStar3 && showStarTimer > star3DelayTime)
        {
            ShowStar3();
            isShowStar3 = false;
        }
    }
    void ShowStar1()
    {
        s1.SetActive(true);
        s1.GetComponent<Animator>().Play("TaskOverStar");
    }
    void ShowStar2()
    {
        s2.SetActive(true);
        s2.GetComponent<Animator>().Play("TaskOverStar");
    }
    void ShowStar3()
    {
        s3.SetActive(true);
        s3.GetComponent<Animator>().Play("TaskOverStar");
    }

    #endregion



    #region ----------
    //重置任务点位地址
    public void ResetPlayer()
    {
        // The black screen goes up before the player leaves any car and is moved to ExitPos facing
        // ExitEng, with the camera rig turned to match.
        BlackScreen.instance.TurnOnScreen();
        if (PlayerController.instance.car != null)
        {
            PlayerController.instance.car.OnDisableCar();
            PlayerController.instance.cam.OnChangeTarget(false);
            PlayerController.instance.GetOffCarDone();
			GlobalInf.playerCarIndex = -1;
			GameUIController.instance.locateTargetList.Clear();
        }
        PlayerController.instance.transform.position = ExitPos;
        PlayerController.instance.transform.eulerAngles = ExitEng;
        GameUIController.instance.mainCam.transform.parent.eulerAngles = ExitEng;
    }


    /// <summary>
    /// Gets the player out of any car, destroys the main cars in slots 0 to 4, then clears the
    /// dictionary so no entries remain.
    /// </summary>
    public void CloseAllMainCar()
    {
        if (PlayerController.instance.car != null)
        {
            PlayerController.instance.car.OnDisableCar();	//这一句将会使层级转为0，导致TIP无法关闭，所以放到箭头上面
            PlayerController.instance.cam.OnChangeTarget(false);
            PlayerController.instance.GetOffCarDone();	//这一句会导致LoadMainCar的Key无法访问
			GlobalInf.playerCarIndex = -1;
			GameUIController.instance.locateTargetList.Clear();
        }
        //清主车摄像机
        for (int i = 0; i < 5; i++)
        {
            if (CarManage.instance.LoadMainCar.ContainsKey(i))
            {
                GameObject.Destroy(CarManage.instance.LoadMainCar[i].gameObject);
                CarManage.instance.LoadMainCar.Remove(i);
            }
        }
        CarManage.instance.LoadMainCar.Clear();
    }
    #endregion


    #endregion
}
