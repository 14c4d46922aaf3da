/*
 * Builds the whole game scene in code and then hands it to EngineHost.Load. Node walks a
 * slash-separated path and reuses or makes each object on it. Add, Click, At, Car, QuestItem and
 * RewardTemplate layer components, click listeners, positions and child objects on top of Node.
 * Load makes the Game root with its singleton controllers, then the player and camera rig, then
 * PlayerEXP with its task data and task prefabs. After those come the task points, the daily quest
 * data, the UI tree and the task pages, with fields wired between components along the way. Later
 * steps find objects made earlier by the same path, so "QuestButton/RedPoint" lands under the
 * button made just before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: makes the scene's objects with the values the scene holds and loads it. The host
/// and the tests load the same scene.
/// </summary>
public static class GameScene
{
    /// <summary>Finds or makes the object at a path under the parent, such as "Panel/Level1".</summary>
    static GameObject Node(GameObject parent, string path, bool active = true)
    {
        // A null parent leaves t null, so the first part is made at the root, as "Game" and
        // "Player" are.
        Transform t = parent?.transform;
        foreach (string part in path.Split('/'))
        {
            // Find looks only at direct children, so each part is matched one level at a time;
            // calling with the same path twice returns the same object.
            Transform child = t?.Find(part);
            if (child is null)
            {
                child = new GameObject(part).transform;
                child.parent = t;
            }
            t = child;
        }
        // Only the last object's active state is set; objects made along the way are left as
        // created, and an existing target is shown or hidden again by this call.
        t.gameObject.SetActive(active);
        return t.gameObject;
    }

    static T Add<T>(GameObject parent, string path, bool active = true) where T : Component, new()
    {
        // Each call adds a new component, even when the object at the path already exists.
        return Node(parent, path, active).AddComponent<T>();
    }

    static Button Click(GameObject parent, string path, Action onClick)
    {
        Button button = Add<Button>(parent, path);
        button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject At(GameObject go, float x, float y, float z)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static CarController Car(string name, bool motor)
    {
        CarController car = Add<CarController>(null, name);
        car.motorFlag = motor;
        // CheckSmoke in TempObjControllor looks up a child by the name "Smoke", so the two names
        // must match; the smoke starts hidden.
        Node(car.gameObject, "Smoke", false);
        return car;
    }

    /// <summary>A quest item: icon, description, progress and the claim button.</summary>
    static DailyQuest QuestItem(GameObject parent, string path)
    {
        DailyQuest item = Add<DailyQuest>(parent, path);
        item.questImage = Add<Image>(item.gameObject, "Icon");
        item.descriptionText = Add<Text>(item.gameObject, "Description");
        item.progressText = Add<Text>(item.gameObject, "Progress");
        // The claim button starts hidden; ReLoadQuestInfo shows it once the quest is complete and
        // unclaimed.
        item.claimButton = Add<Button>(item.gameObject, "ClaimButton", false);
        return item;
    }

    static Transform RewardTemplate(GameObject parent, string path)
    {
        // The template row is hidden and holds an Image and a Text child.
        GameObject reward = Node(parent, path, false);
        Add<Image>(reward, "Image");
        Add<Text>(reward, "Text");
        return reward.transform;
    }

    public static void Load()
    {
        GameObject game = Node(null, "Game");
        Platform platform = game.AddComponent<Platform>();
        // With Android set, TaskInofIosShow hides the task page's IpadInfo part whenever the page
        // is enabled.
        platform.curDeviceType = DeviceType.Android;
        game.AddComponent<GameController>();
        game.AddComponent<BossController>();
        // At 0.5, ChangToMapLocalPos maps the AI at (20,0,5) to (10,0,2.5).
        game.AddComponent<AttackAILabelPool>().mapScale = 0.5f;
        game.AddComponent<TempObjControllor>();
        game.AddComponent<TimeDelayAction>();
        game.AddComponent<CarManage>();
        game.AddComponent<MiniMapController>().playerCarPos = Node(game, "MiniMap/PlayerCarPos");
        CitySenceController city = game.AddComponent<CitySenceController>();
        city.aiList.Add(At(Node(game, "City/AIPerson1"), 20, 0, 5).AddComponent<AIController>());
        city.aiList.Add(At(Node(game, "City/AIPerson2"), -15, 0, 30).AddComponent<AIController>());
        CarPageControllor carPage = game.AddComponent<CarPageControllor>();
        // The list index is the CARHEALTH index that StoreDateController.GetCarInfoList reads, so
        // MainCar0 takes CARHEALTH0 and the motor car MainCar1 takes CARHEALTH1.
        carPage.itemCarList.Add(new CarItem { carInfo = Car("MainCar0", false) });
        carPage.itemCarList.Add(new CarItem { carInfo = Car("MainCar1", true) });
        EngineHost.Prefab(carPage.itemCarList[0].carInfo.gameObject);
        EngineHost.Prefab(carPage.itemCarList[1].carInfo.gameObject);

        GameObject player = Node(null, "Player");
        PlayerController playerCtl = player.AddComponent<PlayerController>();
        player.AddComponent<HealthController>();
        playerCtl.moveCtl = player.AddComponent<PlayerMovementCtl>();
        playerCtl.moveCtl.animaCtl = player.AddComponent<Animator>();
        // The rig starts on the player; CameraFollow.OnChangeTarget later swaps the target between
        // player and car.
        playerCtl.cam = Add<CameraFollow>(null, "CameraRig");
        playerCtl.cam.target = player.transform;
        // The camera is a child of the rig and is also given to GameUIController as mainCam.
        Camera mainCam = Add<Camera>(playerCtl.cam.gameObject, "MainCamera");
        At(Car("Car", false).gameObject, 5, 0, 0);
        At(Car("Moto", true).gameObject, -5, 0, 0);

        PlayerEXP exp = Add<PlayerEXP>(null, "PlayerEXP");
        exp.expFormula_a = 1;
        exp.expFormula_b = 10;
        exp.expFormula_c = 50;
        exp.expFormula_d = 100;
        exp.reward_Coin_img = new Sprite("Coin");
        exp.reward_Gold_img = new Sprite("Gold");
        exp.reward_healthkit_img = new Sprite("HealthKit");
        exp.reward_toolkit_img = new Sprite("ToolKit");
        exp.reward_Exp_img = new Sprite("Exp");
        exp.InFluence_img.Add(new Sprite("InfluenceEast"));
        exp.InFluence_img.Add(new Sprite("InfluenceWest"));
        // One task for each regular daily quest, so that key H counts for every rolled quest.
        for (int i = 0; i < 8; i++)
        {
            // GangAreaIdx alternates 0, 1, 0, 1, so even tasks get 0 and odd tasks 1; the casts
            // name Race through Shoot for tasks 0 to 7.
            TaskInfo2017 task = new TaskInfo2017 { idx = i, TextTitle = "Task " + (i + 1), TaskText = "Finish the " + (QUESTSTYPE)i + " job", GangAreaIdx = i % 2 };
            for (int star = 1; star <= 3; star++)
            {
                // For stars 1, 2 and 3, StarTime is 180, 120 and 60, coins are 100, 200 and 300,
                // and exp is 50, 100 and 150. Healthkits are 0, 1 and 2, and gold (5) and a
                // toolkit (1) come only at three stars.
                task.LevelInfo_Show.Add(new BaseTaskInfo2017 { StarTime = 240 - 60 * star, reward_Coin = 100 * star, reward_Gold = star == 3 ? 5 : 0, reward_healthkit = star - 1, reward_toolkit = star == 3 ? 1 : 0, reward_Exp = 50 * star, InFluence = 10 * star });
            }
            exp.Task2017.Add(task);
            QuestsType taskPrefab = Add<QuestsType>(null, "Task" + i);
            // Task prefab i counts for daily quest i, so Task2017 and TaskTempList stay in step by
            // index.
            taskPrefab.type = (QUESTSTYPE)i;
            EngineHost.Prefab(taskPrefab.gameObject);
            exp.TaskTempList.Add(taskPrefab.gameObject);
        }

        GameObject daily = Node(null, "DailyQuests");
        DailyQuestsController dailyCtl = daily.AddComponent<DailyQuestsController>();
        exp.allTaskPoint = Node(daily, "AllTASK_Point");
        string[] points = { "Group1/Point0", "Group1/Point1", "Group2/Point2" };
        float[,] pointPos = { { 30, 0, 40 }, { -60, 0, -20 }, { 300, 0, 100 } };
        for (int i = 0; i < points.Length; i++)
        {
            // Each point's taskIndex is its place in the points array, and OnActiveActionCtl
            // starts that task when the player comes within 3 units, since the squared distance
            // must be under 9.
            At(Node(exp.allTaskPoint, points[i]), pointPos[i, 0], pointPos[i, 1], pointPos[i, 2]).AddComponent<OnActiveActionCtl>().taskIndex = i;
            ShowTaskLabel label = Add<ShowTaskLabel>(exp.allTaskPoint, points[i] + "/Label");
            // Point 0 is the only one without need_no_Disappear, and point 2 is the only one with
            // need_Move.
            label.need_no_Disappear = i > 0;
            label.need_Move = i == 2;
        }
        dailyCtl.dailyGuidePlayerArrow = Node(player, "PlayerArrow", false);
        dailyCtl.dailyGuideCarArrow = Node(player, "CarArrow", false);
        // Nine entries, one for each QUESTSTYPE value, so the list index equals the enum value;
        // entry 8 is the all-done quest and gets its own description.
        for (int i = 0; i < 9; i++)
        {
            DailyQuestsInFo quest = new DailyQuestsInFo { type = (QUESTSTYPE)i, questSprite = new Sprite("Quest" + i) };
            quest.questDescription = i < 8 ? "Finish " + (QUESTSTYPE)i + " tasks" : "Finish every daily quest";
            for (int tier = 1; tier <= 3; tier++)
            {
                // Tiers 1 to 3 give 200, 400 and 600 coins, 1 to 3 gold and healthkits, and 0 to 2
                // toolkits.
                quest.RewardList.Add(new DailyQuestsReward { reward_Coin = 200 * tier, reward_Gold = tier, reward_healthkit = tier, reward_toolkit = tier - 1 });
            }
            dailyCtl.DailyQuestInFoList.Add(quest);
        }

        GameObject ui = Node(null, "UI");
        ui.AddComponent<Canvas>();
        ui.AddComponent<GTASystemInit>();
        GameUIController gameUI = ui.AddComponent<GameUIController>();
        gameUI.mainCam = mainCam;
        // OnInitHealthKitNum and OnInitToolKitNum write into these texts; the pause panel starts
        // hidden until something shows it, and QuitPauseUI hides it again.
        gameUI.healthKitText = Add<Text>(ui, "HealthKitText");
        gameUI.toolKitText = Add<Text>(ui, "ToolKitText");
        gameUI.pauseUI = Node(ui, "PausePanel", false);
        UGUIMenu menu = ui.AddComponent<UGUIMenu>();
        menu.aniUI = Add<AniUI>(ui, "Menu");
        // AniUI.CloseAni fetches an Animator from its own object, so it is added to the Menu
        // object itself.
        menu.aniUI.gameObject.AddComponent<Animator>();
        ui.AddComponent<TaskTipsShow>().tipText = Add<Text>(ui, "TaskNoStartTip", false);
        ui.AddComponent<BlackScreen>().screen = Node(ui, "BlackScreen", false);
        // This makes QuestButton; the RedPoint call below finds it by the same path and nests
        // under it.
        Click(ui, "QuestButton", dailyCtl.OnQuestButtonDown);
        dailyCtl.dailyQuestsPanel = Node(ui, "DailyQuestsPanel");
        dailyCtl.dailyQuestGrid = Node(dailyCtl.dailyQuestsPanel, "Grid").transform;
        dailyCtl.allDailyCompleteQuestItem = QuestItem(dailyCtl.dailyQuestsPanel, "AllDailyComplete").gameObject;
        Click(dailyCtl.dailyQuestsPanel, "CloseButton", dailyCtl.OnCloseButtonDown);
        // The panel is hidden only after its grid, item and close button exist, so it starts
        // hidden with its children already wired.
        dailyCtl.dailyQuestsPanel.SetActive(false);
        dailyCtl.dailyCompleteRedPoint = Node(ui, "QuestButton/RedPoint", false);
        dailyCtl.guideTips = Node(ui, "GuideTips", false);
        dailyCtl.guideConfirmButton = Add<Button>(dailyCtl.guideTips, "ConfirmButton");
        dailyCtl.guideCloseButton = Add<Button>(dailyCtl.guideTips, "CloseButton");
        dailyCtl.guidingTips = Node(ui, "GuidingTips", false);
        dailyCtl.guideCancleButton = Add<Button>(dailyCtl.guidingTips, "CancelButton");
        GameObject gang = Node(ui, "GangPanel");
        GangUIController gangUI = gang.AddComponent<GangUIController>();
        // Text i shows the GANGPOINTi value when the panel is enabled, so these two cover gang ids
        // 0 and 1.
        gangUI.gangPointTexts.Add(Add<Text>(gang, "Points0"));
        gangUI.gangPointTexts.Add(Add<Text>(gang, "Points1"));
        ShowBossInfoios bossInfo = Add<ShowBossInfoios>(gang, "BossInfo", false);
        bossInfo.Boss_Sprite = new Sprite("Boss");
        bossInfo.targetImg = Add<Image>(bossInfo.gameObject, "BossImage");
        // The boss image gets the boss sprite at once, though the BossInfo object starts hidden.
        bossInfo.targetImg.sprite = bossInfo.Boss_Sprite;

        GameObject taskUI = Node(null, "TaskUI", false);
        gameUI.TaskTip = Node(taskUI, "TaskTip", false);
        GameObject finishPage = Node(gameUI.TaskTip, "Panel/TaskFinishPage");
        finishPage.AddComponent<Animator>();
        GameObject rate = Node(finishPage, "Panel/TaskRate");
        for (int i = 1; i <= 3; i++)
        {
            // Each star has a hidden got-star animator and a visible not-got star beside it.
            Add<Animator>(rate, "StarGet/StarGet" + i, false);
            Node(rate, "StarNotGet/StarNotGet" + i);
        }
        Add<Text>(rate, "TimeNum");
        Add<Animator>(rate, "StarFill");
        Node(finishPage, "Panel/Failed", false);
        Node(finishPage, "Panel/Completed", false);
        RewardTemplate(finishPage, "Panel/TaskRewards/Content/RewardItem");
        Click(finishPage, "Panel/RetryButton", exp.Task_ReTry);
        Click(finishPage, "Panel/ContinueButton", exp.Task_Continue);
        GameObject taskTime = Node(taskUI, "TaskTime", false);
        // The lambda reads exp.CurTaskId when clicked, not when the scene is built, so it shows
        // the task running at that time.
        Click(taskTime, "InfoButton", () => exp.ShowTaskInfo(exp.CurTaskId));

        exp.TaskInfoPage = Node(null, "TaskInfoPage", false);
        GameObject page = Node(exp.TaskInfoPage, "Panel");
        Add<Text>(page, "TitleText");
        Add<Text>(page, "TaskText");
        for (int i = 1; i <= 3; i++)
        {
            Add<Text>(page, "Level" + i + "/TimeText");
            // Each of the three level rows gets a time text and a rewards container, but only
            // Level1 holds a reward template row.
            Node(page, "Level" + i + "/TaskRewards");
        }
        RewardTemplate(page, "Level1/TaskRewards/Reward1");
        Click(page, "ButtonGroup/PlayButton", exp.RealStartTask);
        // Cancel on the info page runs the same Task_Continue as the finish page's continue
        // button.
        Click(page, "ButtonGroup/CancelButton", exp.Task_Continue);
        Node(page, "ButtonGroup/TaskLock", false);
        Click(page, "CloseButton", () => exp.HideTaskInfo(1));
        page.AddComponent<TaskInofIosShow>().iosPart = Node(page, "IpadInfo");

        // A root-level quest item is kept as the template that the daily quest panel's items are
        // made from.
        GameObject questItem = QuestItem(null, "DailyQuestItem").gameObject;
        EngineHost.Prefab(questItem);
        dailyCtl.dailyQuestItem = questItem;

        // Runs only after every object and link above is in place.
        EngineHost.Load();
    }
}
