/*
 * Seed-count task card. Init stores the Seed type for its slot and starts listening to seed
 * changes. Each change adds its amount to the stored count and redraws progress, until ClearAction
 * stops listening and clears the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeedsTask :TasksBase {

	public SeedsTask() {

	}

	public override void Init (int index)
	{
		base.Init (index);
		taskType = TaskType.Seed;
		ManagerData.Instance.dataTask.ChangeTaskType(taskIndex,TaskType.Seed);
		// Each Init adds one more subscription, and only ClearAction removes it.
		ManagerData.Instance.dataSeed.OnChangeSeed += ChangeProgress;

	}
	public override void ShowCollectTask ()
	{
		base.ShowCollectTask ();
		task.sprite = iconImgs[0];
		task.SetNativeSize ();
	}
	public override void ClearAction ()
	{
		ManagerData.Instance.dataSeed.OnChangeSeed -= ChangeProgress;
		ManagerData.Instance.dataTask.ClearTask (taskIndex);
	}
	void ChangeProgress(string value)
	{
		if (ManagerData.Instance.dataTask.GetTaskState (taskIndex) == TaskState.Wait) {
			return;
		}
		GoldNum goldNum = new GoldNum (value) + new GoldNum (ManagerData.Instance.dataTask.GetTaskCount (taskIndex));
		ManagerData.Instance.dataTask.ChangeTaskCount (taskIndex,goldNum.GoldCountText3);
		ShowProgress ();
	}
}
