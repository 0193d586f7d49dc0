/*
 * A HUD button that opens the box panel and shows a badge with the combined count of free boxes
 * and free gold boxes. Init registers it with FarmController and subscribes to the free-box and
 * guide-progress events. Guide progress drives visibility through Show, which slides the button
 * between its resting x and 400 units to the right. It stays hidden until the guide task count
 * reaches 5, and also while the sun bonus is active.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//宝箱
public class UIIconBox : UIBase
{
    Vector3 restPos;
    public Text tipText;
    public GameObject tip;

    internal override void Init()
    {
        base.Init();
        ShowTip();
        FarmController.Instance.uIIconBox = this;
        ManagerData.Instance.dataGoods.OnFreeBoxChange += ShowTip;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        // Capture the resting position before GuidShow runs, because Show tweens relative to
        // restPos.
        restPos = rectTransform.anchoredPosition;
        GuidShow();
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

        // This gate overrides the argument, so even an outside Show(true) keeps the button hidden
        // before task 5 or during the sun bonus.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 5||FarmController.Instance.isSunBonus)
        {
            show = false;
        }

        // Skipping an unchanged state avoids restarting the slide tween on every guide event.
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

    void ShowTip()
    {
        // For example, 2 free boxes plus 1 gold box shows the badge with "3". A total of 0 hides
        // the badge.
        tip.SetActive(ManagerData.Instance.dataGoods.GetFreeBoxCount() + ManagerData.Instance.dataGoods.GetFreeGoldBoxCount() > 0);
        tipText.text = (ManagerData.Instance.dataGoods.GetFreeBoxCount() + ManagerData.Instance.dataGoods.GetFreeGoldBoxCount()).ToString();
    }

    public void ButtonCropBox()
    {
        // The index is set before EnterPanel so that it is already in place when the panel opens.
        PanelBox.index = 1;

        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelBox);
    }
}
