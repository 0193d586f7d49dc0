using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGold : UIBase
{
    public Transform goldIcon;
    public Text goldText;

    internal override void Init()
    {
        base.Init();
        FarmController.Instance.uIGold = this;
        ManagerData.Instance.dataGold.OnChangeGold +=ShowGoldCount;
        ShowGoldCount();
    }

    internal override void Show(bool show)
    {
        base.Show(show);
        if (isShow == show)
            return;
        isShow = show;
        if (show)
        {
            // Slides relative to wherever it is now, so two shows without a hide between them are
            // blocked only by the isShow check.
            rectTransform.DOAnchorPosX(rectTransform.anchoredPosition.x + 300, 0.2f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            rectTransform.DOAnchorPosX(rectTransform.anchoredPosition.x - 300, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    private void ShowGoldCount()
    {
        goldText.text = ManagerData.Instance.dataGold.GetGoldCount().GoldCountText4;
    }
}
