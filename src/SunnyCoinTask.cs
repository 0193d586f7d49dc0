/*
 * Sunny-coin task card. Init stores the SunnyCoin type for its slot and subscribes to the
 * FarmController coin-collect event. Each collection adds its amount to the stored count and
 * redraws progress, until ClearAction unsubscribes and clears the slot.
 */
using UnityEngine;
using UnityEngine.UI;
public class SunnyCoinTask : TasksBase {
	public SunnyCoinTask() {

	}
	public override void Init (int index)
	{
		base.Init (index);
		taskType = TaskType.SunnyCoin;
		ManagerData.Instance.dataTask.ChangeTaskType(taskIndex,TaskType.SunnyCoin);
		FarmController.Instance.OnCollectSunnyCoin += ChangeProgress;

	}
	public override void ShowCollectTask ()
	{
		base.ShowCollectTask ();
		task.sprite = iconImgs[0];
		task.SetNativeSize ();
	}
	public override void ClearAction ()
	{
		FarmController.Instance.OnCollectSunnyCoin -= ChangeProgress;
		ManagerData.Instance.dataTask.ClearTask (taskIndex);
	}
	void ChangeProgress(string value)
	{
		// Events that arrive while the slot is in its Wait cooldown are dropped, so nothing counts
		// toward the next task.
		if (ManagerData.Instance.dataTask.GetTaskState (taskIndex) == TaskState.Wait) {
			return;
		}
		GoldNum goldNum = new GoldNum (value) + new GoldNum (ManagerData.Instance.dataTask.GetTaskCount (taskIndex));
		ManagerData.Instance.dataTask.ChangeTaskCount (taskIndex,goldNum.GoldCountText);
		ShowProgress ();
	}
}
