/*
 * Shows the task icon from guide step DataGuid.GuidTask on and hides it during the sun bonus,
 * sliding it 400 units along x. ShowTip re-runs on task state changes and lights one of two
 * badges: tips[0] when some task is collected, tips[1] when every task is DonotCollect.
 */
using UnityEngine;
using DG.Tweening;

public class UIIconTask : UIBase
{
    Vector3 restPos;
    public GameObject[] tips;
    internal override void Init()
    {
        base.Init();
        ShowTip();
        FarmController.Instance.uIIconTask = this;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        ManagerData.Instance.dataTask.OnChangeTaskState += ShowTip;
        restPos = rectTransform.anchoredPosition;
        GuidShow();
    }

    void GuidShow()
    {
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() >= DataGuid.GuidTask)
        {
            Show(true);
        }
        else
        {
            Show(false);
        }
    }

    internal override void Show(bool show)
    {
        base.Show(show);
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < DataGuid.GuidTask || FarmController.Instance.isSunBonus)
        {
            show = false;
        }
        if (isShow == show)
            return;
        isShow = show;
        if (show)
        {
            rectTransform.DOAnchorPosX(restPos.x, 0.2f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            rectTransform.DOAnchorPosX(restPos.x + 400, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    void ShowTip()
    {
        // HaveTaskCollected runs twice, once per badge, so at most one badge is lit.
        tips[0].SetActive(HaveTaskCollected()>0);
        tips[1].SetActive(HaveTaskCollected()<0);
    }

    /// <summary>
    /// Returns 1 if any task is Collected, which wins over everything else. It returns -1 if all
    /// tasks are DonotCollect, and 0 otherwise. With a task count of zero, the count 0 equals 0, so
    /// it returns -1.
    /// </summary>
    int HaveTaskCollected()
    {
        for (int i = 0; i < ManagerData.taskCount; i++)
        {
            if (ManagerData.Instance.dataTask.GetTaskState(i) == TaskState.Collected)
            {
                return 1;
            }  
        }
        int donotCollectCount = 0;
        for (int i = 0; i < ManagerData.taskCount; i++)
        {
            if (ManagerData.Instance.dataTask.GetTaskState(i) == TaskState.DonotCollect)
            {
                donotCollectCount++;
            }
        }
        if (donotCollectCount == ManagerData.taskCount)
        {
            return -1;
        }

        return 0;
    }

    public void ButtonTask()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        // Both badges are cleared by hand; they come back on the next task state change.
        tips[0].SetActive(false);
        tips[1].SetActive(false);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelTask);
    }
}
