/*
 * Shared behavior of one task slot: it picks a reward, shows the slot according to its stored
 * state, tracks progress toward the target, and handles collect and skip. The state moves from
 * DonotCollect to Collected when count reaches value, then to Wait with a countdown, and back to
 * DonotCollect when the countdown ends. Subclasses override Init to subscribe to the game event
 * that feeds progress and ClearAction to unsubscribe and clear the slot's data, calling
 * ShowProgress after each count update. Reward, count and target are read from the task data by
 * slot index, so the view can be rebuilt at any time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TasksBase : MonoBehaviour {


    /// <summary>
    /// Slot position, used as the key for every read and write in the task data.
    /// </summary>
    public int taskIndex = 0;
    internal int taskImgIndex = -1;
    /// <summary>
    /// Created on the first ShowCollectTask and reused afterwards.
    /// </summary>
    private Tweener taskTweener;
    internal TaskState taskstate;
    public Button UpdateGoalBtn;
    public Image backGround, task;
    private Text[] DonotCollectReward;
    public Sprite[] bgImgs, iconImgs;
    public GameObject[] Rewards;
    public GameObject[] Goals;
    public GameObject[] Buttons;
    internal TaskType taskType;
    internal int exprenceNum, diamondNum;
    public Text diamondText, exprenceText, TaskText;
    public GameObject ParticleWait;
    public Text countdownText;
    public Text SliderText;
    public Image slider;

    public virtual void Init(int taskindex) {
        taskIndex = taskindex;
        FarmController.Instance.uIIconTask.GetComponent<Button>().onClick.AddListener(ShowTask);
        // One index picks both rewards so experience and diamond amounts stay paired as
        // configured; both are stored so later redraws and the collect payout use the same
        // numbers.
        int rewardIndex = Random.Range(0,ManagerData.Instance.dataTask.tasksDiamondCount.Count);
        exprenceNum = ManagerData.Instance.dataTask.tasksExperenceCount[rewardIndex];
        diamondNum = ManagerData.Instance.dataTask.tasksDiamondCount[rewardIndex];
        ManagerData.Instance.dataTask.ChangeTaskDiamondCount(taskIndex,diamondNum);
        ManagerData.Instance.dataTask.ChangeTaskExperenceCount(taskIndex,exprenceNum);
        diamondText.text = "X" + diamondNum;
        exprenceText.text = "X" + exprenceNum;
        // Includes inactive children; entries 1 and 2 of Rewards[2]'s texts mirror the diamond and
        // experience labels.
        DonotCollectReward = Rewards[2].GetComponentsInChildren<Text>(true);
        DonotCollectReward[1].text = diamondText.text;
        DonotCollectReward[2].text = exprenceText.text;
        ShowTask();
    }

    public void ShowTask() {
        TaskState taskState = ManagerData.Instance.dataTask.GetTaskState(taskIndex);
        // A Wait whose countdown has already run out, e.g. after time away, goes straight back to
        // DonotCollect instead of starting the timer.
        if (taskState == TaskState.Wait) {

            if (ManagerData.Instance.dataTask.GetTaskCountdown(taskIndex) <= 0) {
                ManagerData.Instance.dataTask.ChangeTaskState(taskIndex,TaskState.DonotCollect);
                ParticleWait.SetActive(false);
                ShowCollectTask();
            } else {
                ParticleWait.SetActive(true);
                TaskWaitTime();
            } 
        } else {
            ShowCollectTask();
            ParticleWait.SetActive(false);
        }

    }

    public virtual void ShowCollectTask() {
        ParticleWait.SetActive(false);
        if (taskTweener == null) {
            // Pulses the icon between full and 95% scale every half second, without end.
            taskTweener = task.transform.DOScale(Vector3.one * .95f,.5f).SetLoops(-1,LoopType.Yoyo);
        }
        if (!taskTweener.IsPlaying()) {
            taskTweener.Play();
        }
        UpdateGoalBtn.gameObject.SetActive(true);
        // Background, Buttons and Rewards are picked by the state's integer value, so their order
        // must follow TaskState.
        backGround.sprite = bgImgs[(int)ManagerData.Instance.dataTask.GetTaskState(taskIndex)];
        backGround.SetNativeSize();
        diamondText.text = "X" + ManagerData.Instance.dataTask.GetTaskDiamondCount(taskIndex);
        exprenceText.text = "X" + ManagerData.Instance.dataTask.GetTaskExperenceCount(taskIndex);
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        // The localized template receives the target value as its {0} argument.
        TaskText.text = string.Format(TaskText.GetComponent<Language>().languageText[languageIndex], ManagerData.Instance.dataTask.GetTaskValue(taskIndex));
        for (int i = 0; i < Rewards.Length; i++) {
            Buttons[i].gameObject.SetActive(i == (int)ManagerData.Instance.dataTask.GetTaskState(taskIndex));
            Rewards[i].gameObject.SetActive(i == (int)ManagerData.Instance.dataTask.GetTaskState(taskIndex));
        }
        // Goals index 1 belongs to the wait view, so it is hidden here and shown only by
        // TaskWaitTime.
        for (int i = 0; i < Rewards.Length; i++) {
            Goals[i].gameObject.SetActive(i != 1);
        }
        // ShowProgress may mark the slot Collected and call back here; on that second pass the
        // state is Collected, so ShowProgress only fills the bar and the recursion stops.
        ShowProgress();
    }

    /// <summary>
    /// Switches the slot to its waiting look: index 1 of every sprite and panel array is the wait
    /// variant, and ShowTime ticks the countdown once per second starting now.
    /// </summary>
    void TaskWaitTime() {
        taskstate = TaskState.Wait;
        ManagerData.Instance.dataTask.ChangeTaskState(taskIndex,taskstate);
        ParticleWait.SetActive(true);
        InvokeRepeating("ShowTime",0,1);
        UpdateGoalBtn.gameObject.SetActive(false);
        task.sprite = iconImgs[1];
        task.SetNativeSize();
        backGround.sprite = bgImgs[1];
        backGround.SetNativeSize();
        for (int i = 0; i < Rewards.Length; i++) {
            Rewards[i].gameObject.SetActive(i == 1);
            Goals[i].gameObject.SetActive(i == 1);
            Buttons[i].gameObject.SetActive(i == 1);
        }
    }

    public void ShowTime() {
        int waitTime = ManagerData.Instance.dataTask.GetTaskCountdown(taskIndex);
        waitTime = waitTime < 0 ? 0 : waitTime;
        // On reaching zero the slot reopens and the repeat stops; the text is still written, then
        // hidden because the time is not positive.
        if (waitTime == 0) {
            ManagerData.Instance.dataTask.ChangeTaskState(taskIndex,TaskState.DonotCollect);
            ShowCollectTask();
            CancelInvoke("ShowTime");
        }
        countdownText.text = (waitTime / 3600).ToString("D2") + "H "
                    + (waitTime % 3600 / 60).ToString("D2") + "M "
                    + (waitTime % 60).ToString("D2") + "S";
        countdownText.gameObject.SetActive(waitTime > 0);
    }

    /// <summary>
    /// Skips the current task without payout: starts the countdown, enters Wait, and lets the
    /// subclass release its event and clear the slot.
    /// </summary>
    public void UpdateNewTask() {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerData.Instance.dataTask.SetTaskCountdown(taskIndex);
        ManagerData.Instance.dataTask.ChangeTaskState(taskIndex,TaskState.Wait);      
        ClearAction();
    }

    /// <summary>
    /// Pays out first, while this slot's stored reward counts are read, and only then enters Wait
    /// and calls ClearAction, whose subclass overrides call ClearTask on the slot; the goal total
    /// feeds TaskSolt's rainbow count.
    /// </summary>
    public virtual void Collect() {
        AddGoldandDiamond();
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerData.Instance.dataTask.AddGoalCompleted(1);
        ManagerData.Instance.dataTask.SetTaskCountdown(taskIndex);
        ManagerData.Instance.dataTask.ChangeTaskState(taskIndex,TaskState.Wait);        
        ClearAction();
    }

    /// <summary>
    /// Adds the slot's diamonds to the balance and lifetime total and its experience to level
    /// progress, showing a tip for each.
    /// </summary>
    void AddGoldandDiamond() {		
        ManagerData.Instance.dataDiamond.AddDiamondCount(ManagerData.Instance.dataTask.GetTaskDiamondCount(taskIndex));
        ManagerData.Instance.dataInfo.AddAllDiamondCount(ManagerData.Instance.dataTask.GetTaskDiamondCount(taskIndex));
		FarmController.Instance.uITip.AddTip(TipType.AddDiamond, CropType.Crop1, ManagerData.Instance.dataTask.GetTaskDiamondCount(taskIndex).ToString());
        ManagerData.Instance.dataLevel.AddLevelCurrent(ManagerData.Instance.dataTask.GetTaskExperenceCount(taskIndex));
		FarmController.Instance.uITip.AddTip(TipType.AddExperence, CropType.Crop1, ManagerData.Instance.dataTask.GetTaskExperenceCount(taskIndex).ToString());
	}

    /// <summary>
    /// Empty hook; subclasses unsubscribe their progress event and clear the slot here.
    /// </summary>
    public virtual void ClearAction() {
    }

    public void ShowProgress() {
        // Count and target are strings compared as GoldNum values; with count 3 of 5 the bar fills
        // to 0.6, and at 5 of 5 the slot becomes Collected with a tip numbering the slot from 1.
        if (ManagerData.Instance.dataTask.GetTaskState(taskIndex) != TaskState.Collected) {          
                SliderText.text = ManagerData.Instance.dataTask.GetTaskCount(taskIndex) + "/" + ManagerData.Instance.dataTask.GetTaskValue(taskIndex);
                GoldNum progress = new GoldNum(ManagerData.Instance.dataTask.GetTaskCount(taskIndex)) / new GoldNum(ManagerData.Instance.dataTask.GetTaskValue(taskIndex));
                print("taskCount:" + ManagerData.Instance.dataTask.GetTaskCount(taskIndex) + "taskValue:" + ManagerData.Instance.dataTask.GetTaskValue(taskIndex) + "====progress:" + progress.GoldCountText);
                print((new GoldNum(ManagerData.Instance.dataTask.GetTaskCount(taskIndex)) / new GoldNum(ManagerData.Instance.dataTask.GetTaskValue(taskIndex))).GoldCountText);
                // Fill is capped at 1 when the count passes the target.
                slider.fillAmount = progress.goldValue >= 1 ? 1 : progress.goldValue;
                if (progress >= new GoldNum("1")) {
                    FarmController.Instance.uITip.AddTip(TipType.Tasktip,CropType.Crop1, (taskIndex + 1).ToString());
                    taskstate = TaskState.Collected;
                    ManagerData.Instance.dataTask.ChangeTaskState(taskIndex,TaskState.Collected);
                    ShowCollectTask();
                }
            } else {
            SliderText.text = ManagerData.Instance.dataTask.GetTaskCount(taskIndex) + "/" + ManagerData.Instance.dataTask.GetTaskValue(taskIndex);
            slider.fillAmount = 1;
        }
    }
}
