/*
 * Shows the diamond count and a button into the shop, in a panel that slides in from the left from
 * guide step 5 on and hides during the sun bonus. The text refreshes on each OnDiamondGold event,
 * and visibility is checked again on each guide change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 道具
/// </summary>
public class UIDiamond : UIBase
{

    public Text diamondText;

    Vector3 restPos;
    internal override void Init()
    {
        base.Init();
        FarmController.Instance.uIDiamond = this;
        ManagerData.Instance.dataDiamond.OnDiamondGold += ShowDiamondCount;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        // The resting spot is captured before GuidShow, so a hide slide aims 300 left of it.
        restPos = rectTransform.anchoredPosition;
        GuidShow();
        ShowDiamondCount();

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
        // The requested value goes to base.Show first and only then is overridden. The early
        // return stops repeated calls from restarting the slide.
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

    /// <summary>
    /// 显示钻石数量
    /// </summary>
    void ShowDiamondCount()
    {

        diamondText.text = ManagerData.Instance.dataDiamond.GetDiamondCount().ToString();

    }

    public void ButtonAdd()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        // The shop type is set before EnterPanel so it is already in place when the shop panel
        // opens.
        PanelShop.shopType = ShopType.DiamondAdd;
        ManagerPanel.Instance.EnterPanel(PanelType.PanelShop);
    }
}
