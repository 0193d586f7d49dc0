/*
 * Init stores the Sunny type for its slot and listens to video changes, and ClearAction undoes
 * both the subscription and the slot's data.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Task card counting watched videos; only SunVideo events add progress.
/// </summary>
public class SunnyTask :TasksBase {

	public SunnyTask() {

	}

	public override void Init (int index)
	{
		base.Init (index);
		taskType = TaskType.Sunny;
		ManagerData.Instance.dataTask.ChangeTaskType(taskIndex,TaskType.Sunny);
		ManagerData.Instance.dataVideo.OnChangeVideo += ChangeProgress;

	}
	public override void ShowCollectTask ()
	{
		base.ShowCollectTask ();
		task.sprite = iconImgs[0];
		task.SetNativeSize ();
	}
	public override void ClearAction ()
	{
		ManagerData.Instance.dataVideo.OnChangeVideo -= ChangeProgress;
		ManagerData.Instance.dataTask.ClearTask (taskIndex);
	}
	void ChangeProgress(SystemNotify.VideoType videoType,string value)
	{
		// Events are ignored during the Wait cooldown.
		if (ManagerData.Instance.dataTask.GetTaskState (taskIndex) == TaskState.Wait) {
			return;
		}
		if (videoType == SystemNotify.VideoType.SunVideo) {
			// This is a plain integer sum, so both strings must parse as int or int.Parse throws.
			// A value of "1" on a stored "2" stores "3".
			int taskCount = int.Parse (value) + int.Parse (ManagerData.Instance.dataTask.GetTaskCount (taskIndex));
			ManagerData.Instance.dataTask.ChangeTaskCount (taskIndex,taskCount.ToString ());
			ShowProgress ();
		}
	}
}
