/*
 * Task slot driven by level-ups: Init subscribes to the level event and records the starting
 * level, and ClearAction unsubscribes and clears the slot's task data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress is each level gain, added onto the stored count.
/// </summary>
public class UpgradeTask : TasksBase {

    /// <summary>
    /// Level already counted, the baseline for the next gain.
    /// </summary>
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
        // Ignored while waiting or while the task panel is on top; level is not rebased then, so
        // going 4 to 5 with the panel open and 5 to 6 after closing adds 2 at once.
        if (ManagerData.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait || (ManagerPanel.Instance.openedPanelList.Count!=0&& ManagerPanel.Instance.openedPanelList.Peek().panelType==PanelType.PanelTask)) {
            return;
        }
        // Adds the gain since the last counted level, which then becomes the base.
        int leftCount = int.Parse(ManagerData.Instance.dataTask.GetTaskCount(taskIndex)) + (ManagerData.Instance.dataLevel.GetLevel() - level);
        level = ManagerData.Instance.dataLevel.GetLevel();
        ManagerData.Instance.dataTask.ChangeTaskCount(taskIndex,leftCount.ToString());
        ShowProgress();
    }

}
