/*
 * Shows the seed balance, refreshed on seed events, and slides in from guide step 5 unless the sun
 * bonus is on. When hidden it rests 300 units left of its spot. The button opens the seed power
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UISeed : UIBase
{
    public Transform seedIcon;
    Vector3 restPos;
    public Text seedText;
    internal override void Init()
    {
        base.Init();
        FarmController.Instance.uISeed = this;
        ManagerData.Instance.dataSeed.OnSeedGold += ShowSeedCount;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        // The resting spot is captured before GuidShow, so a slide started there targets it.
        restPos = rectTransform.anchoredPosition;
        GuidShow();
        ShowSeedCount();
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
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 5 || FarmController.Instance.isSunBonus)
        {
            // Below step 5 or during the sun bonus the panel is forced hidden whatever the caller
            // asked.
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

    void ShowSeedCount()
    {
        // Text comes from GoldNum's GoldCountText3 form of the seed count.
        seedText.text = ManagerData.Instance.dataSeed.GetSeedCount().GoldCountText3;
    }

    public void ButtonSeed()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelSeedPower);
    }
}
