/*
 * Task slot fed by volume-change events: Init subscribes, ClearAction unsubscribes and clears the
 * slot's task data, and the collect view shows icon 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VoiceTask : TasksBase {



    public override void Init(int taskindex) {
        base.Init(taskindex);
        taskType = TaskType.Voice;
        ManagerData.Instance.dataTask.ChangeTaskType(taskIndex,TaskType.Voice);
        ManagerData.Instance.dataVolume.OnChangeVolume += ChangeProgress;
    }

    public override void ShowCollectTask() {
        base.ShowCollectTask();
        task.sprite = iconImgs[0];
        task.SetNativeSize();
    }

    public override void ClearAction() {
        ManagerData.Instance.dataVolume.OnChangeVolume -= ChangeProgress;
        ManagerData.Instance.dataTask.ClearTask(taskIndex);
    }

    /// <summary>
    /// Adds the event's value to the stored count, both parsed as integers, e.g. count 2 and value
    /// 1 give 3; ignored during Wait.
    /// </summary>
    void ChangeProgress(string value) {  
        if (ManagerData.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait) {
            return;
        }
        int leftCount = int.Parse(value) + int.Parse(ManagerData.Instance.dataTask.GetTaskCount(taskIndex));
        ManagerData.Instance.dataTask.ChangeTaskCount(taskIndex,leftCount.ToString());
        ShowProgress();
    }

}
