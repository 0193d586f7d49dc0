/*
 * Counts seeds spent for a task. Init subscribes ChangeProgress to the seed-reduced event.
 * ClearAction runs the base cleanup, then unsubscribes and clears the task slot.
 */
using UnityEngine;

public class SeedUpgradeTask : TasksBase {
    public override void Init(int taskindex)
    {
        base.Init(taskindex);
        taskType = TaskType.SeedUpgrade;
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskType(taskIndex, TaskType.SeedUpgrade);
        ManagerBase<ManagerData>.Instance.dataSeed.OnReduceSeed += ChangeProgress;
    }

    public override void ShowCollectTask()
    {
        base.ShowCollectTask();
        task.sprite = iconImgs[0];
        task.SetNativeSize();
    }

    public override void ClearAction()
    {
        base.ClearAction();
        ManagerBase<ManagerData>.Instance.dataSeed.OnReduceSeed -= ChangeProgress;
        ManagerBase<ManagerData>.Instance.dataTask.ClearTask(taskIndex);
    }

    public void ChangeProgress(string value)
    {
        // Reductions reported while the task is in the Wait state are ignored.
        if (ManagerBase<ManagerData>.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait)
            return;
        // Each reported value is added to the stored integer count, so 0 plus 5 saves "5".
        var result = int.Parse(value) + int.Parse(ManagerBase<ManagerData>.Instance.dataTask.GetTaskCount(taskIndex));
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskCount(taskIndex, result.ToString());
        ShowProgress();
    }
}
