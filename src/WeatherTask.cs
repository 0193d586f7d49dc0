/*
 * Task slot fed by video events: Init subscribes to the video-change event, ClearAction
 * unsubscribes and clears the slot's task data, and the collect view shows icon 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeatherTask : TasksBase {

    public override void Init(int index) {
        base.Init(index);
        taskType = TaskType.Weather;
        ManagerData.Instance.dataTask.ChangeTaskType(taskIndex,TaskType.Weather);
        ManagerData.Instance.dataVideo.OnChangeVideo += ChangeProgress;
    }

    public override void ShowCollectTask() {
        base.ShowCollectTask();
        task.sprite = iconImgs[0];
        task.SetNativeSize();
    }

    public override void ClearAction() {
        ManagerData.Instance.dataVideo.OnChangeVideo -= ChangeProgress;
        ManagerData.Instance.dataTask.ClearTask(taskIndex);
    }

    /// <summary>
    /// Any video type counts; its value is added to the stored count as integers, e.g. 2 plus 1
    /// gives 3, and nothing changes during Wait.
    /// </summary>
    void ChangeProgress(SystemNotify.VideoType videoType,string value) {    
        if (ManagerData.Instance.dataTask.GetTaskState(taskIndex) == TaskState.Wait) {
            return;
        }
        int leftCount = int.Parse(value) + int.Parse(ManagerData.Instance.dataTask.GetTaskCount(taskIndex));
        ManagerData.Instance.dataTask.ChangeTaskCount(taskIndex,leftCount.ToString());
        ShowProgress();
    }
}
