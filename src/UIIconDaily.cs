/*
 * A HUD button for the daily bonus panel. It slides in once the guide task count reaches 7, unless
 * the sun bonus is active. It starts inactive, and ShowTip reactivates it when a day bonus is
 * collected. The badge is shown only while the current bonus day is unclaimed and network time is
 * ready.
 */
using DG.Tweening;
using UnityEngine;

public class UIIconDaily : UIBase
{
    Vector3 restPos;
    public GameObject tipIcon;

    internal override void Init()
    {
        base.Init();
        // Within this class, only ShowTip sets the object active again.
        gameObject.SetActive(false);
        FarmController.Instance.uIIconDaily = this;
        ManagerData.Instance.dataDailyBonus.OnDayBonusCollect += ShowTip;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        // restPos must be set before GuidShow, since both slide targets are offsets from it.
        restPos = rectTransform.anchoredPosition;
        GuidShow();
    }

    void GuidShow()
    {
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() >= 7)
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

        // This uses the same threshold as GuidShow, so a direct Show(true) still respects guide
        // progress and the sun bonus.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 7 || FarmController.Instance.isSunBonus)
        {
            show = false;
        }

        if (isShow == show)
        {
            return;
        }
        isShow = show;
        if (show)
        {
            rectTransform.DOAnchorPosX(restPos.x, 0.2f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            rectTransform.DOAnchorPosX(restPos.x + 400f, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    public void ShowTip()
    {
        gameObject.SetActive(true);
        var day = ManagerData.Instance.dataDailyBonus.GetBonusDay();
        // Without network time, the badge stays off even if today's bonus is unclaimed.
        tipIcon.SetActive(!ManagerData.Instance.dataDailyBonus.GetDayBonus(day) && ManagerTime.Instance.isNetworkTimeReady);
    }
    public void ButtonDaily()
    {
        // Clicks are ignored, with no sound, until network time is ready.
        if (ManagerTime.Instance.isNetworkTimeReady)
        {
            ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
            ManagerPanel.Instance.EnterPanel(PanelType.PanelDaily);
        }
       
    }
}
