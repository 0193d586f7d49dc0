/*
 * Shows the farm's total production per second, recomputed every second, and slides in from guide
 * step 5 unless the sun bonus is on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UIProduce : UIBase
{
    Vector3 restPos;
    public Text produceText;
    internal override void Init()
    {
        base.Init();
        FarmController.Instance.uIProduce = this;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        // The resting spot is captured before GuidShow, so a slide started there targets it.
        restPos = rectTransform.anchoredPosition;
        GuidShow();
        // Invoked by name, first at once and then every second.
        InvokeRepeating("ShowProduce", 0, 1);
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

    void ShowProduce()
    {
        GoldNum totalProduce = new GoldNum("0");
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            

            // Only unlocked fields add to the total.
            if (ManagerData.Instance.dataField.GetFieldUnlock(FarmController.Instance.fields[i].fieldIndex))
            {
                CropType cropType = ManagerData.Instance.dataField.GetFieldCropType(FarmController.Instance.fields[i].fieldIndex);
                // Each field adds produce divided by its crop's time interval: 50 per 2-second
                // interval adds 25 per second.
                totalProduce += ManagerData.Instance.dataCrop.GetProduce(cropType) * (1 / ManagerData.Instance.dataCrop.GetTimeInterval(cropType));
            }
        }
        produceText.text = totalProduce.GoldCountText4 + "/S";
        // The text itself is also hidden below step 5, whatever the panel's slide state.
        produceText.gameObject.SetActive(ManagerData.Instance.dataGuid.GetGuidTaskCount() >= 5);
    }
}
