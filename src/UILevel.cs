/*
 * Shows the player level as text and as a fill bar of progress toward the next level, refreshed on
 * each level change. A level-up event adds 15 diamonds to the balance and the lifetime total, then
 * spawns the pooled upgrade effect under the harvest icon's tip. Show slides the panel between its
 * resting x and 300 units less.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UILevel : UIBase
{
    public Transform levelIcon;
    public Image levelSlider;
    public Text levelText;
    GameObject upgrade;
    Vector3 restPos;

    internal override void Init()
    {
        base.Init();
        restPos = rectTransform.anchoredPosition;
        FarmController.Instance.uILevel = this;
        ManagerData.Instance.dataLevel.OnChangeLevel += ShowLevel;
        ManagerData.Instance.dataLevel.OnAddLevel += ShowUpgradeTip;
        ShowLevel();
    }

    internal override void Show(bool show)
    {
        base.Show(show);

        if (isShow == show)
            return;
        isShow = show;       
        if (show)
        {
            // Slides to the resting spot captured in Init, so a slide cut short ends there too.
            rectTransform.DOAnchorPosX(restPos.x, 0.5f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            rectTransform.DOAnchorPosX(restPos.x - 300, 0.5f).Play().SetEase(Ease.OutQuad);
        }
    }

    void ShowLevel()
    {
        levelText.text = ManagerData.Instance.dataLevel.GetLevel().ToString();
        int current = ManagerData.Instance.dataLevel.GetCurrent();
        int interval = ManagerData.Instance.dataLevel.GetLevelInterval(ManagerData.Instance.dataLevel.GetLevel());
        // The float cast avoids integer division: 30 of 120 gives a fill of 0.25 rather than 0.
        levelSlider.fillAmount = (float)current / interval;
    }

    public void ButtonLevel()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelLifeTimeStats);
    }

    void ShowUpgradeTip()
    {
        ManagerData.Instance.dataDiamond.AddDiamondCount(15);
        ManagerData.Instance.dataInfo.AddAllDiamondCount(15);

        upgrade = ManagerPool.Instance.prefab.GetObject(PrefabType.Upgrade);
        // Parented to the harvest icon's tip, then the local position and scale are reset so the
        // effect sits at the tip's origin.
        upgrade.transform.SetParent(FarmController.Instance.uIIconHarvest.HarvestTip.transform);
        upgrade.transform.localPosition = Vector3.zero;
        upgrade.transform.localScale = Vector3.one;
        upgrade.GetComponent<Upgrade>().Init();
    }
}
