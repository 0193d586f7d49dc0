/*
 * Shows the unlocked crop count against the total in a panel that slides in from the left from
 * guide step 5 on and hides during the sun bonus. The text refreshes on each crop level change,
 * and visibility is checked again on each guide change.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UICrop : UIBase
{
    Vector3 restPos;

    public Text cropText;
    internal override void Init()
    {
        base.Init();
        
        FarmController.Instance.uICrop = this;
        ManagerData.Instance.dataCrop.OnLevelChange += ShowCropCount;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        // Taken before GuidShow can move the panel, so the hidden position is always 300 units
        // left of the laid-out spot.
        restPos =rectTransform.anchoredPosition;
        GuidShow();

        ShowCropCount();
    }

    void GuidShow()
    {
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() >= 5)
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
        // These guards apply even when showing was asked for, and the early return stops a
        // repeated call from restarting the slide.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 5 || FarmController.Instance.isSunBonus)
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
            rectTransform.DOAnchorPosX(restPos.x - 300, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    void ShowCropCount()
    {
        cropText.text = ManagerData.Instance.dataCrop.GetUnlockCropCount() + "/" + ManagerData.cropCount;
    }

    public void ButtonTip()
    {
        // The static is set before EnterPanel so it is already in place when the box panel opens.
        PanelBox.index = 0;
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelBox);
    }

}
