/*
 * Drives one task card, keeping every task fact in ManagerData.Instance.dataTask under taskIndex.
 * ShowTask dispatches on the stored state: an expired Wait picks the next task in rotation, an
 * active Wait shows the countdown, and any other state shows the task and subscribes
 * ChangeProgress to the game event for its type. Each event grows the stored count, and
 * ShowProgress redraws the bar and marks the task Collected once the count reaches the goal.
 * Collect and UpdateNewTask unsubscribe, reset the slot and start a new cooldown. Init must run
 * first, since it sets taskIndex.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Task : MonoBehaviour {

    public Sprite[] bgImgs;//任务背景图片
    public Sprite[] iconImgs;//任务icon图片
    public Button updateGoalBtn;//更换任务按钮
    /// <summary>
    /// rewards, goals and buttons are walked together with rewards.Length as the bound, so goals
    /// and buttons need at least as many entries as rewards.
    /// </summary>
    public GameObject[] rewards;
    public GameObject[] goals;
    public GameObject[] buttons;
    public Text diamondText;//可获得的钻石数量
    public Text exprenceText;//可获得的经验数量
    public Image backGround;//任务背景
    public Image task;//任务对应图标
    public Text taskText;//任务描述
    public Text[] tasksText;
    public Text sliderText;//任务进度条文字
    public Image slider;//任务进度条
    public Text countdownText;//任务冷却时间

    /// <summary>
    /// Cached copy of the task state, refreshed by ShowTask and set by GetNewTask. Its integer
    /// value indexes bgImgs and buttons, and, while waiting, iconImgs and the reward and goal
    /// objects.
    /// </summary>
    private TaskState taskstate;
    private TaskType taskType;
    /// <summary>
    /// Goal amount of the task picked by GetNewTask, taken from tasksValueList and saved with
    /// ChangeTaskValue. The card's texts read the saved value, not this field.
    /// </summary>
    internal string taskValue;
    /// <summary>
    /// Slot key for every dataTask call. The completion tip shows it one-based.
    /// </summary>
    private int taskIndex;

    //初始化
    internal void Init(int taskindex) {
        // taskIndex is set before ShowTask runs, since every read in ShowTask is keyed by it.
        taskIndex = taskindex;
        ShowTask();
        // The card redraws itself when the task icon is clicked and on every task-state change
        // event.
        FarmController.Instance.uIIconTask.GetComponent<Button>().onClick.AddListener(ShowTask);
        ManagerData.Instance.dataTask.OnChangeTaskState += ShowTask;    
    }

    //更新任务
    private void ShowTask() {

        // The button is shown by default, and only TaskWaitTime hides it again.
        updateGoalBtn.gameObject.SetActive(true);

        #region 获得任务状态
        taskstate = ManagerData.Instance.dataTask.GetTaskState(taskIndex);
        print(taskIndex + "," + taskstate);
        switch (taskstate)
        {
            case TaskState.Wait:
                // A Wait whose countdown has reached zero or below is over, so a new task replaces
                // it. Otherwise the card keeps showing the countdown.
                if (ManagerData.Instance.dataTask.GetTaskCountdown(taskIndex) <= 0)
                {
                    GetNewTask();
                }
                else
                {
                    TaskWaitTime();
                }
                break;
            case TaskState.Collected:
                ShowCollectTask();
                break;
            case TaskState.DonotCollect:
                ShowCollectTask();
                break;
            default:
                ShowCollectTask();
                break;
        }
        #endregion
    }

    //获得新任务
    private void GetNewTask() {

        #region 获得任务类型
        // Tasks rotate through tasksTypeList in order: the running task counter modulo the list
        // size picks the entry, then the counter grows by one. With 5 types and a counter of 7,
        // entry 2 is chosen and the counter becomes 8.
        var tasksLength = ManagerData.Instance.dataTask.GetTasksLength() % ManagerData.Instance.dataTask.tasksTypeList.Count;
        ManagerData.Instance.dataTask.AddTasksLength(1);
        // tasksValueList is read at the same index, so it must be at least as long as
        // tasksTypeList.
        taskValue = ManagerData.Instance.dataTask.tasksValueList[tasksLength];
        // The list holds TaskType names as text, and Enum.Parse throws ArgumentException on a name
        // that isn't a TaskType member.
        taskType = (TaskType)Enum.Parse(typeof(TaskType), ManagerData.Instance.dataTask.tasksTypeList[tasksLength]);
        // Crop2 and Crop4 share the crop-count event, Weather and Sunny share the video event, and
        // Upgrade listens to no event.
        switch (taskType)
        {
            case TaskType.Crop2:
                ManagerData.Instance.dataCrop.onChangeCropsCount += ChangeProgress;
                break;
            case TaskType.Weather:
                ManagerData.Instance.dataVideo.OnAddVideo += ChangeProgress;
                break;
            case TaskType.Seed:
                ManagerData.Instance.dataSeed.OnChangeSeed += ChangeProgress;
                break;
            case TaskType.Harvest:
                ManagerData.Instance.dataSeed.OnChangeHarvest += ChangeProgress;
                break;
            case TaskType.Field:
                // Field progress is an absolute number of unlocked fields, set here before any
                // unlock event arrives.
                var fieldCount = 0;
                for (int i = 0; i < FarmController.Instance.fields.Length; i++)
                {
                    if (ManagerData.Instance.dataField.GetFieldUnlock(i))
                    {
                        fieldCount++;
                    }
                }
                ManagerData.Instance.dataTask.ChangeTaskCount(taskIndex, fieldCount.ToString());
                ManagerData.Instance.dataField.OnUnlockedFieldCount += ChangeProgress;
                break;
            case TaskType.Coins:
                ManagerData.Instance.dataGold.OnReduceGold += ChangeProgress;
                break;
            case TaskType.Voice:
                ManagerData.Instance.dataVolume.OnChangeVolume += ChangeProgress;
                break;
            case TaskType.Diamond:
                ManagerData.Instance.dataDiamond.OnAddDiamond += ChangeProgress;
                break;
            case TaskType.Sunny:
                ManagerData.Instance.dataVideo.OnAddVideo += ChangeProgress;
                break;
            case TaskType.SunnyCoin:
                FarmController.Instance.OnCollectSunnyCoin += ChangeProgress;
                break;
            case TaskType.Crop4:
                ManagerData.Instance.dataCrop.onChangeCropsCount += ChangeProgress;
                break;
            case TaskType.OpenBox:
                ManagerData.Instance.dataGoods.OnOpenBox += ChangeProgress;
                break;
            case TaskType.FindBox:
                ManagerData.Instance.dataGoods.OnChangeBox += ChangeProgress;
                break;
            case TaskType.Upgrade:
                break;
            case TaskType.SeedUpgrade:
                ManagerData.Instance.dataSeed.OnReduceSeed += ChangeProgress;
                break;
            case TaskType.DiamondUpgrade:
                ManagerData.Instance.dataDiamond.OnReduceDiamond += ChangeProgress;
                break;
            default:
                break;
        }
        #endregion

        // Random.Range with int bounds excludes the upper bound, giving 0 to Count-1. The same
        // index picks the experience reward, so tasksExperenceCount needs at least as many entries
        // as tasksDiamondCount.
        var rewardIndex = UnityEngine.Random.Range(0, ManagerData.Instance.dataTask.tasksDiamondCount.Count);
        ManagerData.Instance.dataTask.ChangeTaskValue(taskIndex, taskValue);
        ManagerData.Instance.dataTask.ChangeTaskType(taskIndex, taskType);
        ManagerData.Instance.dataTask.ChangeTaskDiamondCount(taskIndex, ManagerData.Instance.dataTask.tasksDiamondCount[rewardIndex]);
        ManagerData.Instance.dataTask.ChangeTaskExperenceCount(taskIndex, ManagerData.Instance.dataTask.tasksExperenceCount[rewardIndex]);
        // The new task starts as DonotCollect, so later ShowTask calls show it rather than choose
        // again.
        taskstate = TaskState.DonotCollect;
        ManagerData.Instance.dataTask.ChangeTaskState(taskIndex, taskstate);
    }

    //显示可收集任务
    private void ShowCollectTask() {
        #region 根据任务类型添加回调

        // For a task that was already stored when Init ran, this switch is where the card
        // subscribes to its event and sets the cached taskType.
        switch (ManagerData.Instance.dataTask.GetTaskType(taskIndex))
        {
            case TaskType.Null:
                // A slot with no type gets a task now. GetNewTask also sets taskstate to
                // DonotCollect, which the drawing below uses.
                GetNewTask();
                break;
            case TaskType.Weather:
                taskType = TaskType.Weather;
                // Removed before it is added, so repeated ShowTask calls don't stack duplicates and
                // other listeners on the same event don't block this one.
                ManagerData.Instance.dataVideo.OnAddVideo -= ChangeProgress;
                ManagerData.Instance.dataVideo.OnAddVideo += ChangeProgress;
                break;
            case TaskType.Harvest:
                taskType = TaskType.Harvest;
                ManagerData.Instance.dataSeed.OnChangeHarvest -= ChangeProgress;
                ManagerData.Instance.dataSeed.OnChangeHarvest += ChangeProgress;
                break;
            case TaskType.Seed:
                taskType = TaskType.Seed;
                ManagerData.Instance.dataSeed.OnChangeSeed -= ChangeProgress;
                ManagerData.Instance.dataSeed.OnChangeSeed += ChangeProgress;
                break;
            case TaskType.Crop2:
                taskType = TaskType.Crop2;
                ManagerData.Instance.dataCrop.onChangeCropsCount -= ChangeProgress;
                ManagerData.Instance.dataCrop.onChangeCropsCount += ChangeProgress;
                break;
            case TaskType.Coins:
                taskType = TaskType.Coins;
                ManagerData.Instance.dataGold.OnReduceGold -= ChangeProgress;
                ManagerData.Instance.dataGold.OnReduceGold += ChangeProgress;
                break;
            case TaskType.Field:
                taskType = TaskType.Field;
                // Unlocked fields are recounted on every redraw, so the stored count matches the
                // farm even if unlocks happened while unsubscribed.
                var fieldCount = 0;
                for (int i = 0; i < FarmController.Instance.fields.Length; i++)
                {
                    if (ManagerData.Instance.dataField.GetFieldUnlock(i))
                    {
                        fieldCount++;
                    }
                }
                ManagerData.Instance.dataTask.ChangeTaskCount(taskIndex, fieldCount.ToString());
                ManagerData.Instance.dataField.OnUnlockedFieldCount -= ChangeProgress;
                ManagerData.Instance.dataField.OnUnlockedFieldCount += ChangeProgress;
                break;
            case TaskType.Diamond:
                taskType = TaskType.Diamond;
                ManagerData.Instance.dataDiamond.OnAddDiamond -= ChangeProgress;
                ManagerData.Instance.dataDiamond.OnAddDiamond += ChangeProgress;
                break;
            case TaskType.Voice:
                taskType = TaskType.Voice;
                ManagerData.Instance.dataVolume.OnChangeVolume -= ChangeProgress;
                ManagerData.Instance.dataVolume.OnChangeVolume += ChangeProgress;
                break;
            case TaskType.Sunny:
                taskType = TaskType.Sunny;
                ManagerData.Instance.dataVideo.OnAddVideo -= ChangeProgress;
                ManagerData.Instance.dataVideo.OnAddVideo += ChangeProgress;
                break;
            case TaskType.FindBox:
                taskType = TaskType.FindBox;
                ManagerData.Instance.dataGoods.OnChangeBox -= ChangeProgress;
                ManagerData.Instance.dataGoods.OnChangeBox += ChangeProgress;
                break;
            case TaskType.Upgrade:
                taskType = TaskType.Upgrade;
                break;
            case TaskType.OpenBox:
                taskType = TaskType.OpenBox;
                ManagerData.Instance.dataGoods.OnOpenBox -= ChangeProgress;
                ManagerData.Instance.dataGoods.OnOpenBox += ChangeProgress;
                break;
            case TaskType.Crop4:
                taskType = TaskType.Crop4;
                ManagerData.Instance.dataCrop.onChangeCropsCount -= ChangeProgress;
                ManagerData.Instance.dataCrop.onChangeCropsCount += ChangeProgress;
                break;
            case TaskType.SunnyCoin:
                taskType = TaskType.SunnyCoin;
                FarmController.Instance.OnCollectSunnyCoin -= ChangeProgress;
                FarmController.Instance.OnCollectSunnyCoin += ChangeProgress;
                break;
            case TaskType.SeedUpgrade:
                taskType = TaskType.SeedUpgrade;
                ManagerData.Instance.dataSeed.OnReduceSeed -= ChangeProgress;
                ManagerData.Instance.dataSeed.OnReduceSeed += ChangeProgress;
                break;
            case TaskType.DiamondUpgrade:
                taskType = TaskType.DiamondUpgrade;
                ManagerData.Instance.dataDiamond.OnReduceDiamond -= ChangeProgress;
                ManagerData.Instance.dataDiamond.OnReduceDiamond += ChangeProgress;
                break;
            default:
                break;
        }
        #endregion

        #region 显示可收集任务

        // Both images come from arrays indexed by enum values: the background by task state and
        // the icon by task type. iconImgs therefore needs an entry for every type value in use.
        backGround.sprite = bgImgs[(int)taskstate];
        backGround.SetNativeSize();
        print((int)ManagerData.Instance.dataTask.GetTaskType(taskIndex) + "(int)ManagerData.Instance.dataTask.GetTaskType(taskIndex)" + taskIndex);
        task.sprite = iconImgs[(int)ManagerData.Instance.dataTask.GetTaskType(taskIndex)];  
        task.SetNativeSize();  
        for (int i = 0; i < rewards.Length; i++)
        {
            // Only the button whose index equals the state's integer value is shown.
            buttons[i].gameObject.SetActive(i == (int)taskstate);
        }
        for (int i = 0; i < rewards.Length; i++)
        {
            // Every reward and goal object except index 1 is shown while the task is active.
            rewards[i].gameObject.SetActive(!(i == 1));
            goals[i].gameObject.SetActive(!(i == 1));
        }
        diamondText.text = "X" + ManagerData.Instance.dataTask.GetTaskDiamondCount(taskIndex);
        exprenceText.text = "X" + ManagerData.Instance.dataTask.GetTaskExperenceCount(taskIndex);
        // languageText holds one block of entries per language, each block as long as TaskType's
        // name list. With 20 names, language 1 and type 3, the entry is 1*20+3 = 23. The task's
        // goal value fills the {0} slot of that text.
        var taskTextIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex() * Enum.GetNames(typeof(TaskType)).Length + (int)ManagerData.Instance.dataTask.GetTaskType(taskIndex);
        taskText.text = string.Format(taskText.GetComponent<Language>().languageText[taskTextIndex], ManagerData.Instance.dataTask.GetTaskValue(taskIndex));
        ShowProgress();
        #endregion
    }

    //任务条件有更新
    private void ChangeProgress(string value)
    {
       // An empty value is the field-unlock signal: the count is replaced by a fresh count of
       // unlocked fields instead of being added to.
       if (value == string.Empty)//判断是否是领地解锁
        {
            var fieldCount = 0;
            for (int i = 0; i < FarmController.Instance.fields.Length; i++)
            {
                if (ManagerData.Instance.dataField.GetFieldUnlock(i))
                {
                    fieldCount++;
                }
            }
            ManagerData.Instance.dataTask.ChangeTaskCount(taskIndex, fieldCount.ToString());
        }
        else
        {
            // Every other event reports an increment, which is added to the stored count with
            // GoldNum and saved as its GoldCountText.
            ManagerData.Instance.dataTask.ChangeTaskCount(taskIndex, (new GoldNum(ManagerData.Instance.dataTask.GetTaskCount(taskIndex)) + new GoldNum(value)).GoldCountText);
        }
        ShowProgress();
    }

    //显示任务进度
    private void ShowProgress() {
        // Collected shows a full bar without checking completion, so the Collected tip and
        // state change aren't raised again.
        if (ManagerData.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Collected)
        {
            slider.fillAmount = 1;
            sliderText.text = ManagerData.Instance.dataTask.GetTaskCount(taskIndex) + "/" + ManagerData.Instance.dataTask.GetTaskValue(taskIndex);
        }
        else
        {
            sliderText.text = ManagerData.Instance.dataTask.GetTaskCount(taskIndex) + "/" + ManagerData.Instance.dataTask.GetTaskValue(taskIndex);
            // The ratio is computed with GoldNum and turned into a float through its
            // GoldCountText, so that text must parse as a number. The bar clamps at 1, so a count
            // past the goal still draws a full bar.
            GoldNum progress = new GoldNum(ManagerData.Instance.dataTask.GetTaskCount(taskIndex)) / new GoldNum(ManagerData.Instance.dataTask.GetTaskValue(taskIndex));
            slider.fillAmount = float.Parse(progress.GoldCountText) >= 1 ? 1 : float.Parse(progress.GoldCountText);
            // Reaching the goal raises a tip with the one-based slot number, so slot 0 shows "1".
            // It then stores Collected, after which the branch above keeps the bar full.
            if (progress >= new GoldNum("1"))
            {
                FarmController.Instance.uITip.AddTip(TipType.Tasktip, CropType.Crop1, (taskIndex + 1).ToString());
                ManagerData.Instance.dataTask.ChangeTaskState(taskIndex, TaskState.Collected);
            }
        }       
    }

    //显示任务冷却时间
    private void TaskWaitTime() {
        // The background, the icon and the active reward, goal and button all use the state's
        // integer value as index, so the Wait value must be a valid index in each array.
        backGround.sprite = bgImgs[(int)taskstate];
        backGround.SetNativeSize();
        task.sprite = iconImgs[(int)taskstate];
        task.SetNativeSize();
        for (int i = 0; i < rewards.Length; i++)
        {
            rewards[i].gameObject.SetActive(i == (int)taskstate);
            goals[i].gameObject.SetActive(i == (int)taskstate);
            buttons[i].gameObject.SetActive(i == (int)taskstate);
        }
        // ShowTime runs at once and then every second until the countdown hits zero. The
        // change-task button stays hidden during the cooldown.
        InvokeRepeating("ShowTime", 0, 1);
        updateGoalBtn.gameObject.SetActive(false);

    }

    //显示时间
    private void ShowTime() {
        // Negative countdowns are clamped to zero. With 3725 seconds the text is 01H 02M 05S:
        // 3725/3600 = 1 hour, 3725%3600/60 = 2 minutes, 3725%60 = 5 seconds.
        var time = ManagerData.Instance.dataTask.GetTaskCountdown(taskIndex);
        time = time < 0 ? 0 : time;
        countdownText.text = (time / 3600).ToString("D2") + "H " + (time % 3600 / 60).ToString("D2") + "M " + (time % 60).ToString("D2") + "S";
        countdownText.gameObject.SetActive(time > 0);
        // At zero the timer stops and the text hides. Picking the next task is left to the next
        // ShowTask, which sees a countdown of zero or less.
        if (time == 0)
        {
            CancelInvoke("ShowTime");
        }
    }

    //挑选新任务
    public void UpdateNewTask() {
        // ClearAction reads the stored task type to choose the event to leave, so it runs before
        // the slot is cleared.
        ClearAction();
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        // Skipping a task costs a full cooldown but, unlike Collect, gives no reward and doesn't
        // add to the completed-goal count.
        ManagerData.Instance.dataTask.SetTaskCountdown(taskIndex);
        ManagerData.Instance.dataTask.ChangeTaskState(taskIndex, TaskState.Wait);
        ManagerData.Instance.dataTask.ClearTask(taskIndex);
        TaskWaitTime();
    }

    //点击领取任务奖励
    public void Collect()
    {      
        ClearAction();
        // Rewards are granted before ClearTask, since AddGoldandDiamond reads the diamond and
        // experience amounts stored for this slot.
        AddGoldandDiamond();
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerData.Instance.dataTask.AddGoalCompleted(1);
        ManagerData.Instance.dataTask.SetTaskCountdown(taskIndex);
        ManagerData.Instance.dataTask.ChangeTaskState(taskIndex, TaskState.Wait);
        ManagerData.Instance.dataTask.ClearTask(taskIndex);
        TaskWaitTime();
    }

    //领取时增加相应的钻石和经验
    private void AddGoldandDiamond() {
        // The diamond reward goes to the balance and to the all-time diamond total, and the
        // experience reward goes to level progress, each followed by its own tip.
        ManagerData.Instance.dataDiamond.AddDiamondCount(ManagerData.Instance.dataTask.GetTaskDiamondCount(taskIndex));
        ManagerData.Instance.dataInfo.AddAllDiamondCount(ManagerData.Instance.dataTask.GetTaskDiamondCount(taskIndex));
        FarmController.Instance.uITip.AddTip(TipType.AddDiamond, CropType.Crop1, ManagerData.Instance.dataTask.GetTaskDiamondCount(taskIndex).ToString());
        ManagerData.Instance.dataLevel.AddLevelCurrent(ManagerData.Instance.dataTask.GetTaskExperenceCount(taskIndex));
        FarmController.Instance.uITip.AddTip(TipType.AddExperence, CropType.Crop1, ManagerData.Instance.dataTask.GetTaskExperenceCount(taskIndex).ToString());
    }

    //根据任务类型取消任务进度回调方法
    private void ClearAction() {
        // This switch mirrors the subscriptions made in GetNewTask and ShowCollectTask. Removing a
        // handler that isn't subscribed does nothing, so a second call leaves the events
        // unchanged.
        switch (ManagerData.Instance.dataTask.GetTaskType(taskIndex))
        {
            case TaskType.Weather:
                ManagerData.Instance.dataVideo.OnAddVideo -= ChangeProgress;
                break;
            case TaskType.Harvest:
                ManagerData.Instance.dataSeed.OnChangeHarvest -= ChangeProgress;
                break;
            case TaskType.Seed:
                ManagerData.Instance.dataSeed.OnChangeSeed -= ChangeProgress;
                break;
            case TaskType.Crop2:
                ManagerData.Instance.dataCrop.onChangeCropsCount -= ChangeProgress;
                break;
            case TaskType.Crop4:
                ManagerData.Instance.dataCrop.onChangeCropsCount -= ChangeProgress;
                break;
            case TaskType.Coins:
                ManagerData.Instance.dataGold.OnReduceGold -= ChangeProgress;
                break;
            case TaskType.Field:
                ManagerData.Instance.dataField.OnUnlockedFieldCount -= ChangeProgress;
                break;
            case TaskType.Diamond:
                ManagerData.Instance.dataDiamond.OnAddDiamond -= ChangeProgress;
                break;
            case TaskType.Voice:
                ManagerData.Instance.dataVolume.OnChangeVolume -= ChangeProgress;
                break;
            case TaskType.OpenBox:
                ManagerData.Instance.dataGoods.OnOpenBox -= ChangeProgress;
                break;
            case TaskType.FindBox:
                ManagerData.Instance.dataGoods.OnChangeBox -= ChangeProgress;
                break;
            case TaskType.SunnyCoin:
                FarmController.Instance.OnCollectSunnyCoin -= ChangeProgress;
                break;
            case TaskType.Sunny:
                ManagerData.Instance.dataVideo.OnAddVideo -= ChangeProgress;
                break;
            case TaskType.Upgrade:
                break;
            case TaskType.SeedUpgrade:
                ManagerData.Instance.dataSeed.OnReduceSeed -= ChangeProgress;
                break;
            case TaskType.DiamondUpgrade:
                ManagerData.Instance.dataDiamond.OnReduceDiamond -= ChangeProgress;
                break;
            default:
                break;
        }
        // The count is reset to "0" for every type, including Upgrade and unlisted types.
        ManagerData.Instance.dataTask.ChangeTaskCount(taskIndex, 0.ToString());
    }
}
