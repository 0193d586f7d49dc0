/*
 * Counts boxes found for a task. Init subscribes ChangeProgress to the goods data's box event, and
 * ClearAction removes that handler and clears the task slot.
 */
using UnityEngine;

public class FindBoxTask : TasksBase {
    public override void Init(int index)
    {
        base.Init(index);
        taskType = TaskType.FindBox;
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskType(taskIndex, TaskType.FindBox);
        ManagerBase<ManagerData>.Instance.dataGoods.OnChangeBox += new System.Action<string>(ChangeProgress);
    }
    public override void ShowCollectTask()
    {
        base.ShowCollectTask();
        task.sprite = iconImgs[0];
        task.SetNativeSize();
    }

    public override void ClearAction()
    {
        ManagerBase<ManagerData>.Instance.dataGoods.OnChangeBox -= new System.Action<string>(ChangeProgress);
        ManagerBase<ManagerData>.Instance.dataTask.ClearTask(taskIndex);
    }

    private void ChangeProgress(string value)
    {
        // Boxes found while the task is in the Wait state do not count.
        if (ManagerBase<ManagerData>.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait)
            return;
        // Each reported amount is added to the stored integer count, so a stored 2 plus 1 saves
        // "3".
        var result = int.Parse(value) + int.Parse(ManagerBase<ManagerData>.Instance.dataTask.GetTaskCount(taskIndex));
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskCount(taskIndex, result.ToString());
        ShowProgress();
    }
}
