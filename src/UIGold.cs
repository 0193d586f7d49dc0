/*
 * Shows the gold total, refreshed on each OnChangeGold event, in a panel that slides 300 units
 * left to hide and back to its resting spot to show. It has no guide or sun-bonus gate, so it
 * follows every request.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGold : UIBase
{
    public Transform goldIcon;
    public Text goldText;
    Vector3 restPos;

    internal override void Init()
    {
        base.Init();
        restPos = rectTransform.anchoredPosition;
        FarmController.Instance.uIGold = this;
        ManagerData.Instance.dataGold.OnChangeGold +=ShowGoldCount;
        ShowGoldCount();
    }

    internal override void Show(bool show)
    {
        base.Show(show);
        // Repeated calls with the same value return here and don't restart the slide.
        if (isShow == show)
            return;
        isShow = show;
        if (show)
        {
            // Slides to the resting spot captured in Init, so a slide cut short ends there too.
            rectTransform.DOAnchorPosX(restPos.x, 0.2f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            rectTransform.DOAnchorPosX(restPos.x - 300, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    private void ShowGoldCount()
    {
        goldText.text = ManagerData.Instance.dataGold.GetGoldCount().GoldCountText4;
    }
}
