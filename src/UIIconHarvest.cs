/*
 * A harvest button that appears once enough fields are unlocked and opens the harvest panel. The
 * first time the button becomes visible, it also shows the farm truck and initialises its
 * animation. It can attach a pooled guide hand pointing at the button and return it to the pool.
 * Show slides it 200 units left of its resting x over 0.5 s, with no guide gate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIIconHarvest : UIBase
{
    /// <summary>
    /// This is the button's world position, recorded at Init for other code to read.
    /// </summary>
    internal Vector3 AddCropCountTipV;
    Vector3 restPos;
    GameObject hand;
    Animator HandAni;
    public GameObject HarvestTip;
    /// <summary>
    /// This is a one-shot flag, so the truck is shown and initialised at most once per instance.
    /// </summary>
    bool isShowTruck;
    internal override void Init()
    {
        base.Init();
        ShowHarvest();
        FarmController.Instance.uIIconHarvest = this;
        restPos = rectTransform.anchoredPosition;
        AddCropCountTipV = transform.position;
        // Calling this at Init is harmless because hand is still null at that point.
        RecycleHand();
    }

    internal override void Show(bool show)
    {
        base.Show(show);
        if (isShow == show)
        {
            return;
        }
        isShow = show;
        if (show)
        {
            rectTransform.DOAnchorPosX(restPos.x, 0.5f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            rectTransform.DOAnchorPosX(restPos.x - 200f, 0.5f).Play().SetEase(Ease.OutQuad);
        }
    }

    public void ShowGuidHand()
    {

        // The hand is taken from the pool once and reused, so repeated calls only replay the
        // animation.
        if (hand == null)
        {
            hand = ManagerPool.Instance.prefab.GetObject(PrefabType.GuidTipHand);
            hand.transform.SetParent(transform.parent);
            // The position is local to the button's parent, because the hand is parented there
            // rather than to the button.
            hand.transform.localPosition = new Vector3(-113f, -87f);
            hand.transform.localScale = Vector3.one;
            HandAni = hand.GetComponentInChildren<Animator>();
        }
        HandAni.Play("GuidHarvest");
    }

    public void RecycleHand()
    {
        if (hand != null)
        {
            ManagerPool.Instance.prefab.RecycleObject(PrefabType.GuidTipHand, hand);
            hand = null;
            HandAni = null;
        }
    }
    public void ShowHarvest()
    {
        var unlockedCount = 0;
        // This counts the unlocked fields. With 5 unlocked, the image stays disabled. With 6 or
        // more, it is enabled and the truck is shown.
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            if (ManagerData.Instance.dataField.GetFieldUnlock(FarmController.Instance.fields[i].fieldIndex))
            {
                unlockedCount += 1;
            }
        }
        var isShow = unlockedCount >= 6;
        if (isShow)
        {
            ShowTruck();
        }
        // Only the Image component is toggled, so the GameObject and its scripts stay active.
        GetComponent<Image>().enabled = isShow;
    }

    public void ShowTruck()
    {
        if (!isShowTruck)
        {
            FarmController.Instance.ShowTruck();
            FarmController.Instance.truck.TruckAniInit();
            isShowTruck = true;
        }
    }


    public void ButtonHarvest()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelHarvest);
    }
    public void ShowHavestTip(bool show)
    {
        // Only the Text inside HarvestTip is toggled. The tip object itself stays active.
        HarvestTip.GetComponentInChildren<Text>().enabled=show;
    }
}
