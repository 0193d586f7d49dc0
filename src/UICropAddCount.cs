/*
 * Switches the farm screen between normal mode and a count-picking mode. ShowCropAddCount hides
 * the other icons, shows the background overlay, turns off planting and has each planted field's
 * crop preview the chosen amount. ChangeCropCount cycles that amount through x1, x10 and Max (1,
 * 10, 1400), and ShowCropAni restores everything. GuidShow drives the tutorial: at guide step 2 a
 * pooled pointing hand sits on the crop button, and from step 2 on the panel slides up into view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 设置种植数量UI
/// </summary>
public class UICropAddCount : UIBase {

    public GameObject cropAni;
    public GameObject cropAddCount;
    public GameObject cropCountSlot;

    private GameObject hand;
    private Animator HandAni;

    internal override void Init()
    {
        base.Init();
        FarmController.Instance.uICropAddCount = this;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        restPos = rectTransform.anchoredPosition;
        tipV = AddCountTip.anchoredPosition;

        GuidShow();
    }

    void GuidShow()
    {
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() == 2)
        {
            if (hand == null)
            {
                // The hand is made once per stay at step 2; later calls only trigger its click
                // animation again.
                hand = ManagerBase<ManagerPool>.Instance.prefab.GetObject(PrefabType.GuidTipHand);
                // Setting the parent keeps the world position, so the local position is set right
                // after.
                hand.transform.parent = cropAni.transform;
                hand.transform.localPosition = Vector3.one * 20f;
                hand.transform.localScale = Vector3.one;
                hand.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                HandAni = hand.GetComponentInChildren<Animator>();
            }
            HandAni.SetTrigger("isClick");
        }
        else if (hand != null)
        {
            HandAni.SetTrigger("isDisappear");
            // The 0.333 s delay lets the disappear animation play before the hand goes back to the
            // pool. The references are cleared so a later step 2 makes a new hand.
            ManagerPool.Instance.prefab.RecycleObject(PrefabType.GuidTipHand, hand, 0.333f);
            hand = null;
            HandAni = null;
        }

        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() >= 2)
        {
            Show(true);
        }
        else
        {
            Show(false);
        }
    }

    Vector3 restPos;
    internal override void Show(bool show)
    {
        base.Show(show);
        // Below step 2 or during the sun bonus the panel stays down, whatever was asked.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 2 || FarmController.Instance.isSunBonus)
        {
            show = false;
        }
        if (isShow == show)
            return;
        isShow = show;
        if (show)
        {
            rectTransform.DOAnchorPosY(restPos.y, 0.2f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            // Hidden means 200 units below the resting spot taken in Init.
            rectTransform.DOAnchorPosY(restPos.y - 200, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    public RectTransform AddCountTip;

    Vector3 tipV;
    bool isTipShow;

    public void ShowAddCountTip(bool isShow)
    {
        if (isShow)
        {
            // tipV is the hidden spot, and the shown spot is 500 units to its right.
            AddCountTip.DOAnchorPosX(tipV.x + 500, 0.2f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            AddCountTip.DOAnchorPosX(tipV.x, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    public void ShowCropAni()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        // The button is off for 0.3 s so a quick double tap can't fire twice.
        StartCoroutine(ButtonEnabled(cropAni.GetComponent<Button>()));
        cropAni.SetActive(true);
        cropAddCount.SetActive(false);
        cropCountSlot.SetActive(false);

        ShowAddCountTip(false);
        // Each icon's own Show still applies its own guards, so some icons may stay hidden.
        FarmController.Instance.uIIconShop.Show(true);
        FarmController.Instance.uIIconBox.Show(true);
        FarmController.Instance.uIIconDaily.Show(true);
        FarmController.Instance.uIIconSun.Show(true);
        FarmController.Instance.uIIconRain.Show(true);
        FarmController.Instance.uIIconScene.Show(true);
        FarmController.Instance.uIIconTask.Show(true);
        FarmController.Instance.ChangecanPlant(true);
        FarmController.Instance.uIIconHarvest.Show(true);
        FarmController.Instance.uIBG.Showbg(false);
        FarmController.Instance.uiIconAD.Show(true);
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            if (FarmController.Instance.fields[i].crop != null)
            {
                FarmController.Instance.fields[i].crop.ShowAni();
            }
        }

        // Runs the guide check again, which may show or remove the hand and slide this panel.
        GuidShow();
    }

    int cropCountIndex;
    /// <summary>
    /// Read by cropCountIndex together with cropCountString, so both arrays must keep the same
    /// length.
    /// </summary>
    int[] cropCountValue = new int[] {1,10,1400};
    string[] cropCountString = new string[] {"x1","x10","Max" };
    public void ShowCropAddCount()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        StartCoroutine(ButtonEnabled(cropAddCount.GetComponent<Button>()));
        cropAni.SetActive(false);
        cropAddCount.SetActive(true);
        cropCountSlot.SetActive(true);

        ShowAddCountTip(true);
   
        FarmController.Instance.uIIconShop.Show(false);
        FarmController.Instance.uIIconBox.Show(false);
        FarmController.Instance.uIIconDaily.Show(false);
        FarmController.Instance.uIIconSun.Show(false);
        FarmController.Instance.uIIconRain.Show(false);
        FarmController.Instance.uIIconScene.Show(false);
        FarmController.Instance.uIIconTask.Show(false);
        FarmController.Instance.uIIconHarvest.Show(false);
        FarmController.Instance.uIBG.Showbg(true);
        FarmController.Instance.ChangecanPlant(false);
        FarmController.Instance.uiIconAD.Show(false);
        // cropCountIndex is not reset, so reopening shows the amount picked last time.
        cropCountSlot.GetComponentInChildren<Text>().text = cropCountString[cropCountIndex];
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            if (FarmController.Instance.fields[i].crop != null)
            {
                FarmController.Instance.fields[i].crop.ShowAddCount(cropCountValue[cropCountIndex]);
            }
        }

    }

    public void ChangeCropCount()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        cropCountIndex++;
        // Wraps around after Max: 0, 1, 2, 0.
        if (cropCountIndex >= cropCountValue.Length)
        {
            cropCountIndex = 0;
        }

        // Sets the mode's active states again without touching the other icons.
        cropAni.SetActive(false);
        cropAddCount.SetActive(true);
        cropCountSlot.SetActive(true);

        cropCountSlot.GetComponentInChildren<Text>().text = cropCountString[cropCountIndex];

        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            if (FarmController.Instance.fields[i].crop != null)
            {
                FarmController.Instance.fields[i].crop.ShowAddCount(cropCountValue[cropCountIndex]);
            }
        }
    }


    public void ButtonGoods()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelRate);
        // Opens the rate panel and also calls SystemPorting.OpenGood.
        SystemPorting.OpenGood();
    }

    #region 协程

    public IEnumerator ButtonEnabled(Button button)
    {
        button.enabled = false;
        yield return new WaitForSeconds(0.3f);
        button.enabled = true;
    }

    #endregion
}
