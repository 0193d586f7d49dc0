/*
 * Tracks a task that counts collected gold. Init stores the task type, subscribes ChangeProgress
 * to the gold-collected event and shows the task. ClearAction removes that handler and clears the
 * task slot.
 */
using UnityEngine;

public class CoinsTask : TasksBase {
    public override void Init(int index)
    {
        base.Init(index);
        taskType = TaskType.Coins;
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskType(taskIndex, TaskType.Coins);
        ManagerBase<ManagerData>.Instance.dataGold.OnCollectGold += new System.Action<string>(ChangeProgress);
        ShowTask();
    }

    public override void ShowCollectTask()
    {
        base.ShowCollectTask();
        task.sprite = iconImgs[0];
        task.SetNativeSize();
    }

    public override void ClearAction()
    {
        ManagerBase<ManagerData>.Instance.dataGold.OnCollectGold -= new System.Action<string>(ChangeProgress);
        ManagerBase<ManagerData>.Instance.dataTask.ClearTask(taskIndex);
    }

    private void ChangeProgress(string value)
    {
        // Gold collected while the task is in the Wait state does not count toward it.
        if (ManagerBase<ManagerData>.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait)
            return;
        // Amounts are added as GoldNum values, not ints, and the sum is saved in its
        // GoldCountText3 text form, which the next call parses back.
        GoldNum total = new GoldNum(ManagerBase<ManagerData>.Instance.dataTask.GetTaskCount(taskIndex)) + new GoldNum(value);
        ManagerBase<ManagerData>.Instance.dataTask.ChangeTaskCount(taskIndex, total.GoldCountText3);
        ShowProgress();
    }
}
