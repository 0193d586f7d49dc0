using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress is the level gain since Init, added onto the stored count.
/// </summary>
public class UpgradeTask : TasksBase {

    private int level;

    public override void Init(int taskindex) {
        base.Init(taskindex);
        taskType = TaskType.Upgrade;
        ManagerData.Instance.dataTask.ChangeTaskType(taskIndex,TaskType.Upgrade);
        ManagerData.Instance.dataLevel.OnAddLevel += ChangeProgress;
        level = ManagerData.Instance.dataLevel.GetLevel();
    }

    public override void ShowCollectTask() {
        base.ShowCollectTask();
        task.sprite = iconImgs[0];
        task.SetNativeSize();

    }

    public override void ClearAction() {
        base.ClearAction();
        ManagerData.Instance.dataLevel.OnAddLevel -= ChangeProgress;
        ManagerData.Instance.dataTask.ClearTask(taskIndex);

    }

    public void ChangeProgress() {
        // No progress is counted while cooling down or while the task panel is on top of the panel
        // stack.
        if (ManagerData.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait || (ManagerPanel.Instance.openedPanelList.Count!=0&& ManagerPanel.Instance.openedPanelList.Peek().panelType==PanelType.PanelTask)) {
            return;
        }
        // Adds the whole gain since Init on every level event without resetting the base level, so
        // each new level also re-adds the earlier gain.
        int leftCount = int.Parse(ManagerData.Instance.dataTask.GetTaskCount(taskIndex)) + (ManagerData.Instance.dataLevel.GetLevel() - level);
        ManagerData.Instance.dataTask.ChangeTaskCount(taskIndex,leftCount.ToString());
        ShowProgress();
    }

}
