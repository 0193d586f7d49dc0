/*
 * Sets up a task tied to unlocked fields. Init marks the slot as Crop2, subscribes ChangeProgress
 * to the field-unlock event, draws a random reward and shows the task. ShowTask chooses the
 * collect view or a countdown view from the stored state and countdown, and TaskWaitTime keeps the
 * countdown running by calling ShowTime every second.
 */
using UnityEngine;

public class CropsTask : TasksBase
{
    public Sprite[] cropsSprites;

    public override void Init(int index)
    {
        base.Init(index);
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskType(taskIndex, TaskType.Crop2);

        ManagerBase<ManagerData>.Instance.dataField.OnUnlockedFieldCount += new System.Action<string>(ChangeProgress);
        // One random index picks both the diamond reward and the experience reward, so
        // tasksExperenceCount needs at least as many entries as tasksDiamondCount; Random.Range
        // with int arguments excludes the upper bound.
        var rewardIndex = Random.Range(0, ManagerBase<ManagerData>.Instance.dataTask.tasksDiamondCount.Count);
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskDiamondCount(taskIndex, ManagerBase<ManagerData>.Instance.dataTask.tasksDiamondCount[rewardIndex]);
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskExperenceCount(taskIndex, ManagerBase<ManagerData>.Instance.dataTask.tasksExperenceCount[rewardIndex]);
        ShowTask();
    }

    public void ShowTask()
    {
        var state = ManagerBase<ManagerData>.Instance.dataTask.GetTaskState(taskIndex);
        if (state == TaskState.Wait)
        {
            // A waiting task whose countdown has reached zero or less is shown as collectable.
            if (ManagerBase<ManagerData>.Instance.dataTask.GetTaskCountdown(taskIndex) <= 0)
            {
               ShowCollectTask();
            }
            else {
                TaskWaitTime();
            }
        }
        else
        {
            ShowCollectTask();
        }
    }

    private void ChangeProgress(string value)
    {
        if (ManagerBase<ManagerData>.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait)
            return;
        // Progress is recounted over all fields rather than added to, so the stored count is the
        // number of unlocked fields; with 3 of 6 fields unlocked it stores "3".
        var count = 0;
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            if (ManagerBase<ManagerData>.Instance.dataField.GetFieldUnlock(i))
                count++;
        }
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskCount(taskIndex, count.ToString());
    }

    void TaskWaitTime()
    {
        // The task state's integer value picks the background sprite and the single reward, goal
        // and button child that stays active.
        backGround.sprite = bgImgs[(int)taskstate];
        backGround.SetNativeSize();
        for (int i = 0; i < Rewards.Length; i++)
        {
            Rewards[i].gameObject.SetActive(i == (int)taskstate);
            Goals[i].gameObject.SetActive(i == (int)taskstate);
            Buttons[i].gameObject.SetActive(i == (int)taskstate);
        }
        // ShowTime is invoked by name at once and then once per second.
        InvokeRepeating("ShowTime", 0, 1);
        UpdateGoalBtn.gameObject.SetActive(false);
    }

}
