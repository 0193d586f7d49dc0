/*
 * Builds and refreshes the task board: each slot gets a pooled task object laid out in a column,
 * and a rainbow reward is earned from the completed-goal total. Init draws the slots, then
 * subscribes to the task data's change, rainbow-state and clear events so later updates redraw
 * only what changed. When a slot's type is Null, NewTask assigns the next type and target from the
 * data's cyclic lists before the pooled object for that type is fetched. The rainbow moves from
 * collectable to a timed wait and back, applying a diamond-based profit change on claim and
 * removing the same amount when the timer ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class TaskSolt : MonoBehaviour {

    public GameObject[] CollectedCounts;
    public GameObject[] RainBow;
    public GameObject DonotRainbow;
    public Text RainbowText;
    /// <summary>
    /// Objects currently on the board, indexed by slot; each goes back to the pool under its own
    /// task type before being replaced.
    /// </summary>
    internal List<GameObject> tasksList = new List<GameObject>();

    /// <summary>
    /// Draws the slots before subscribing, then runs the rainbow and marker updates once so the
    /// view matches stored data without waiting for an event.
    /// </summary>
    public void Init() {
        ShowTask();
        ManagerData.Instance.dataTask.OnChangeTask += OnChangeCollected;
        ManagerData.Instance.dataTask.OnChangeRainbowState += ShowRainbow;
        ManagerData.Instance.dataTask.OnClearTask += UpdataNewTask;
        ShowRainbow();
        OnChangeCollected();
    }

    void ShowTask() {
        // Returns every shown object to the pool, keyed by the type its TasksBase holds, so a
        // redraw reuses objects instead of stacking new ones.
        if (tasksList.Count>0) {
            for(int i = 0;i < tasksList.Count;i++) {
                ManagerPool.Instance.tasks.RecycleObject(tasksList[i].GetComponent<TasksBase>().taskType,tasksList[i]);
            }
        }
        tasksList.Clear();
        for(int i = 0;i < ManagerData.taskCount;i++) {
            TaskType taskType = ManagerData.Instance.dataTask.GetTaskType(i);
            // An empty slot is filled first, so the GetTaskType call below returns the newly
            // assigned type.
            if (taskType ==TaskType.Null) {
                NewTask(i);
                Debug.Log("ManagerData.Instance.dataTask.GetTaskType(i)" + ManagerData.Instance.dataTask.GetTaskType(i));
            }
            
            GameObject task = ManagerPool.Instance.tasks.GetObject(ManagerData.Instance.dataTask.GetTaskType(i));
            task.transform.SetParent(transform);
            task.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-i*125);
            // SetParent keeps the world transform by default, so scale is reset here; slots stack
            // downward 125 units apart, e.g. slot 2 sits at y = -250.
            task.transform.localScale = Vector3.one;
            task.GetComponent<TasksBase>().Init(i);
            // Grows the list on first use and overwrites in place afterwards, keeping list index
            // equal to slot index.
            if (tasksList.Count <= i) {
                tasksList.Add(task);
            } else {
                tasksList[i] = task;
            }
        }
    }

    /// <summary>
    /// Handles the clear event for one slot: assigns the next type, recycles the old object under
    /// its previous type, and places the new one at the same position.
    /// </summary>
    public void UpdataNewTask(int index) {
        NewTask(index);
        ManagerPool.Instance.tasks.RecycleObject(tasksList[index].GetComponent<TasksBase>().taskType,tasksList[index]);
        GameObject task = ManagerPool.Instance.tasks.GetObject(ManagerData.Instance.dataTask.GetTaskType(index));
        task.transform.SetParent(transform);
        task.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-index*125);
        task.transform.localScale = Vector3.one;
        task.GetComponent<TasksBase>().Init(index);
        tasksList[index] = task;
    }

    void NewTask(int taskIndex) {
        TaskType taskType = TaskType.Null;
        // Cycles through the configured types by the count of tasks handed out; with four entries
        // and six handed out, entry 2 supplies both type and target value.
        int tasksTypeLength = ManagerData.Instance.dataTask.GetTasksLength() % ManagerData.Instance.dataTask.tasksTypeList.Count;
        taskType = (TaskType)Enum.Parse(typeof(TaskType), ManagerData.Instance.dataTask.tasksTypeList[tasksTypeLength]);
        ManagerData.Instance.dataTask.ChangeTaskValue(taskIndex,ManagerData.Instance.dataTask.tasksValueList[tasksTypeLength]);
        ManagerData.Instance.dataTask.AddTasksLength(1);
        ManagerData.Instance.dataTask.ChangeTaskType(taskIndex,taskType);
    }

    public void ShowRainbow() {
        // A Null state is shown as DonotCollect; RainBow children are matched to the state by its
        // integer value.
        TaskState taskState = (ManagerData.Instance.dataTask.GetRainbowState() == TaskState.Null ? TaskState.DonotCollect : ManagerData.Instance.dataTask.GetRainbowState());
        if (taskState == TaskState.Wait) {
            // Starts the per-second countdown immediately; ShowRainbowTime cancels it when time
            // runs out.
            InvokeRepeating("ShowRainbowTime",0,1);
        }
        for(int i = 0;i < RainBow.Length;i++) {
            RainBow[i].SetActive(i == (int)taskState);
        }
        if (taskState == TaskState.DonotCollect) {
            // Kills any running scale tween first so repeated calls don't layer several pulses.
            DonotRainbow.transform.DOKill();
            DonotRainbow.transform.DOScale(Vector3.one * .9f,1.5f).Play().SetLoops(-1,LoopType.Yoyo).SetAutoKill(false);
        }
    }

    void ShowRainbowTime() {
        int rainbowTime = ManagerData.Instance.dataTask.GetRainbow();
        // Negative remaining time counts as zero; e.g. 3725 seconds shows as 01H 02M 05S.
        rainbowTime = rainbowTime < 0 ? 0 : rainbowTime;
        RainbowText.text = (rainbowTime / 3600).ToString("D2") + "H "
                    + (rainbowTime % 3600 / 60).ToString("D2") + "M "
                    + (rainbowTime % 60).ToString("D2") + "S";
        RainbowText.gameObject.SetActive(rainbowTime > 0);
        if (rainbowTime == 0) {
            // Reverses the profit change of 3 applied in OnRainbow, then returns the rainbow to
            // DonotCollect and stops the countdown.
            ManagerData.Instance.dataCrop.ReduceAllProfitsByDiamond(3);
            ManagerData.Instance.dataTask.ChangeRainbowState(TaskState.DonotCollect);
            CancelInvoke("ShowRainbowTime");
        }

    }

    public void OnChangeCollected() {
       // Each full set of goals earns one rainbow: with five markers and 12 goals that is 2, so a
       // stored count of 1 makes the rainbow Collected and raises the count to 2, unless a
       // countdown is running.
       if (ManagerData.Instance.dataTask.GetGoalCompleted() / CollectedCounts.Length > ManagerData.Instance.dataTask.GetRainbowCount() && ManagerData.Instance.dataTask.GetRainbowState() != TaskState.Wait) {
           ManagerData.Instance.dataTask.ChangeRainbowState(TaskState.Collected);
            ManagerData.Instance.dataTask.SetRainbowCount(ManagerData.Instance.dataTask.GetGoalCompleted() / CollectedCounts.Length);
        }
        // The remainder lights that many markers from the first; 12 goals over five markers lights
        // two.
        int leftCollect = ManagerData.Instance.dataTask.GetGoalCompleted() % CollectedCounts.Length;
        for (int i = 0; i < CollectedCounts.Length; i++) {
            CollectedCounts[i].SetActive(i < leftCollect);
        }

    }

    /// <summary>
    /// Claims the rainbow: applies the profit change, starts its timer and switches to Wait.
    /// </summary>
    public void OnRainbow() {
        ManagerData.Instance.dataCrop.ChangeAllProfitsByDiamond(3);
        ManagerData.Instance.dataTask.SetRainbow();
        ManagerData.Instance.dataTask.ChangeRainbowState(TaskState.Wait);
    }

}
