/*
 * Tracks how many fields are unlocked. Init subscribes ChangeProgress to the field-count event and
 * calls it once, so the stored count matches the fields that are already unlocked. ClearAction
 * removes the handler and clears the slot.
 */
using UnityEngine;

public class FieldTask : TasksBase
{
    public override void Init(int index)
    {
        base.Init(index);
        taskType = TaskType.Field;
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskType(taskIndex, TaskType.Field);
        ManagerBase<ManagerData>.Instance.dataField.OnChangeFieldCount += new System.Action(ChangeProgress);
        ChangeProgress();
    }
    public override void ShowCollectTask()
    {
        base.ShowCollectTask();
        task.sprite = iconImgs[0];
        task.SetNativeSize();
    }

    public override void ClearAction()
    {
        ManagerBase<ManagerData>.Instance.dataField.OnChangeFieldCount -= new System.Action(ChangeProgress);
        ManagerBase<ManagerData>.Instance.dataTask.ClearTask(taskIndex);
    }

    private void ChangeProgress()
    {
        // Field changes made while the task is in the Wait state are not recorded.
        if (ManagerBase<ManagerData>.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait)
            return;
        // The count is rebuilt from each field's unlock flag, so repeated events cannot count
        // twice; with fields 0 and 2 unlocked it stores "2".
        var count = 0;
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            if (ManagerBase<ManagerData>.Instance.dataField.GetFieldUnlock(i))
                count++;
        }
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskCount(taskIndex, count.ToString());
        ShowProgress();
    }
}
