/*
 * Counts harvests for a task. Init subscribes ChangeProgress to the seed data's harvest event, and
 * ClearAction removes that handler and clears the task slot.
 */
using UnityEngine;

public class HarvestTask : TasksBase {
    public override void Init(int taskindex)
    {
        base.Init(taskindex);
        taskType = TaskType.Harvest;
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskType(taskindex, TaskType.Harvest );
        ManagerBase<ManagerData>.Instance.dataSeed.OnChangeHarvest += new System.Action<string>(ChangeProgress);
    }
    public override void ShowCollectTask()
    {
        base.ShowCollectTask();
        task.sprite = iconImgs[0];
    }

    public override void ClearAction()
    {
        ManagerBase<ManagerData>.Instance.dataSeed.OnChangeHarvest -= new System.Action<string>(ChangeProgress);
        ManagerBase<ManagerData>.Instance.dataTask.ClearTask(taskIndex);
    }

    private void ChangeProgress(string value)
    {
        // Harvests made while the task is in the Wait state are not counted.
        if (ManagerBase<ManagerData>.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait)
            return;
        // The stored integer count and the reported amount are summed, so a stored 4 plus 6 saves
        // "10".
        var result = int.Parse(ManagerBase<ManagerData>.Instance.dataTask.GetTaskCount(taskIndex)) + int.Parse(value) ;
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskCount(taskIndex, result.ToString());
        ShowProgress();

    }
}
