/*
 * Task panel that shows a first-time introduction until it is dismissed, and the task list
 * afterwards. The choice is driven by a flag kept in the task data. Init prepares the TaskSolt
 * component even if its object starts inactive. Entering picks the view, then plays the same
 * drop-in and bounce as the other panels.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PanelGoal : PanelBase
{

    public GameObject FirstOpen;
    public GameObject TaskSolt;
    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelTask;
        TaskSolt.transform.GetComponentInChildren<TaskSolt>(true).Init();
    }
    internal override void OnEnter()
    {
        ShowTask();
        base.OnEnter();
        panelSlot.anchoredPosition = new Vector2(0, 1000);
        panelSlot.DOAnchorPos(Vector2.zero, 0.25f).SetEase(Ease.OutBack).Play().OnComplete(() =>
        {
            panelSlot.DOPunchAnchorPos(new Vector2(0, 20), 0.25f, 10, 1).Play();
        });

    }
    public void ShowTask()
    {
        Debug.Log(ManagerBase<ManagerData>.Instance.dataTask.GetGoalCompleted() + "=======" + ManagerBase<ManagerData>.Instance.dataTask.GetTasksLength());

        if (ManagerBase<ManagerData>.Instance.dataTask.GetFirstOpenPanelTask() == true)
        {
            FirstOpen.SetActive(true);
            TaskSolt.SetActive(false);
        }
        else
        {
            FirstOpen.SetActive(false);
            TaskSolt.SetActive(true);
        }
    }

    public void OnTaskInit()
    {
        FirstOpen.SetActive(false);
        TaskSolt.SetActive(true);
        // Clearing the flag makes every later ShowTask go straight to the task list.
        ManagerBase<ManagerData>.Instance.dataTask.ChangeOpenPanelTask(false);
    }
}
