/*
 * Slides a guide marker into view from guide step 8 on and keeps it hidden before that. Hiding
 * moves it 200 units up from the resting spot taken in Init, over half a second.
 */
using UnityEngine;
using DG.Tweening;

public class UIGuidPos : UIBase {

    Vector3 restPos;

    internal override void Init()
    {
        base.Init();
        FarmController.Instance.uiIconGuidPos = this;
        restPos = rectTransform.anchoredPosition;
    }

    internal override void Show(bool show)
    {
        base.Show(show);
        // base.Show gets the original request before this gate overrides it.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 8)
        {
            show = false;
        }
        if (isShow == show)
            return;
        isShow = show;
        if (show)
        {
            rectTransform.DOAnchorPosY(restPos.y, 0.5f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            rectTransform.DOAnchorPosY(restPos.y + 200, 0.5f).Play().SetEase(Ease.OutQuad);
        }
    }
}
