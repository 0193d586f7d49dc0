/*
 * Counts crops for a Crop2 task. Init stores the type and subscribes ChangeProgress to the
 * crop-count event, and ClearAction unsubscribes it and clears the task slot.
 */
using UnityEngine;

public class Crop2Task : TasksBase
{
    public override void Init(int index)
    {
        base.Init(index);
        taskType = TaskType.Crop2;
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskType(taskIndex, TaskType.Crop2);
        ManagerBase<ManagerData>.Instance.dataCrop.OnChangeCropCount += new System.Action<CropType, string>(ChangeProgress);
    }

    public override void ShowCollectTask()
    {
        base.ShowCollectTask();
        task.sprite = iconImgs[0];
        task.SetNativeSize();
    }

    public override void ClearAction()
    {
        ManagerBase<ManagerData>.Instance.dataCrop.OnChangeCropCount -= new System.Action<CropType, string>(ChangeProgress);
        ManagerBase<ManagerData>.Instance.dataTask.ClearTask(taskIndex);
    }

    private void ChangeProgress(CropType crop, string value)
    {
        // Crop changes reported while the task is in the Wait state are ignored.
        if (ManagerBase<ManagerData>.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait)
            return;
        // The event reports every crop type, so only the CropType whose name equals the task
        // type's name, Crop2, is counted and any other crop is skipped.
        if (crop.ToString() == taskType.ToString())
        {
            // The reported amount and the stored count are both integer strings, so a stored 5
            // plus a reported 3 saves "8".
            var result = int.Parse(value) + int.Parse(ManagerBase<ManagerData>.Instance.dataTask.GetTaskCount(taskIndex));
            ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskCount(taskIndex, result.ToString());
            ShowProgress();
        }
    }
}
