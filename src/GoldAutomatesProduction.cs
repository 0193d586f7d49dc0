/*
 * Per-crop shop item that spends gold to make that crop produce automatically. ShowText shows only
 * the text whose name matches the crop and picks the crop sprite. It then runs GuidTip, which
 * shows a pooled pointing hand over the buy button during guide task 5 for Crop1 while the price
 * is affordable. On purchase the hand is returned to the pool. GuidTip runs again after the gold
 * is deducted, and the automation flag is set. Fields of that crop whose timer already reached its
 * interval are then switched to producing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class GoldAutomatesProduction : GoodsBase
{
    public Image cropImage;
    public Sprite[] cropSprite;
    /// <summary>
    /// Pooled hand object, or null when none is shown; HandAni is its animator and is cleared with
    /// it.
    /// </summary>
    private GameObject hand;
    private Animator HandAni;
    public override void ShowPrice()
    {
        priceText.text = price.GoldCountText;
        buttonImage.sprite = buttonSprite[ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price ? 1 : 0];
    }
    public override void ShowText()
    {
        for (int i = 0; i < goodsText.Length; i++)
        {
            // Text children are matched by GameObject name against the enum name, e.g. the one
            // named "Crop1".
            goodsText[i].gameObject.SetActive(goodsText[i].name == cropType.ToString());
        }
        // Indexed by the enum's numeric value, so the sprite order must follow CropType.
        cropImage.sprite = cropSprite[(int)cropType];
        cropImage.SetNativeSize();
        GuidTip();
    }

    public override void ButtonBuy()
    {
        base.ButtonBuy();
        if (ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price)
        {
            if (hand != null)
            {
                // Restores order 3 on the Tip layer before recycling, undoing the Panel layer and
                // order 5 that GuidTip set.
                hand.transform.GetComponentInChildren<Canvas>(true).sortingOrder = 3;
                hand.transform.GetComponentInChildren<Canvas>(true).sortingLayerName = SortingLayer.Tip.ToString();
                ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.GuidTipHand, hand);
                hand = null;
                HandAni = null;
            }

            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
            ManagerBase<ManagerData>.Instance.dataGold.ReduceGoldCount(price);
            // Runs again with the gold deducted, so a hand shows only if another one is affordable.
            GuidTip();
            ManagerBase<ManagerData>.Instance.dataCrop.SetAutomatesProduction(cropType, true);
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeGoodsIndex(GoodsType.GoldAutomatesProduction, cropType, 1);
            GetComponentInParent<SlotBase>().Init();
            FarmController.Instance.uITip.AddTip(TipType.Upgrade, CropType.Crop1, UpgradeTips.Gold.ToString());
            for (int i = 0; i < FarmController.Instance.fields.Length; i++)
            {
                if (FarmController.Instance.fields[i].crop != null)
                {
                    if (FarmController.Instance.fields[i].crop.cropType == cropType)
                    {
                        float timeInterval = ManagerBase<ManagerData>.Instance.dataCrop.GetTimeInterval(cropType);
                        float currentTime = ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType);
                        // A timer that is already due would otherwise wait; e.g. with interval 10
                        // and current time 12, the field starts producing and the timer restarts
                        // at 0.
                        if (currentTime >= timeInterval)
                        {
                            FarmController.Instance.fields[i].crop.aniSlot.isProducing = true;
                            ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, 0);
                        }
                    }
                }
            }
        }
    }
    private void GuidTip()
    {
        // All three must hold: guide task count exactly 5, gold covering the price, and the Crop1
        // item.
        if (ManagerBase<ManagerData>.Instance.dataGuid.GetGuidTaskCount() == 5 && ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price && cropType == CropType.Crop1)
        {
            if (hand == null)
            {
                hand = ManagerBase<ManagerPool>.Instance.prefab.GetObject(PrefabType.GuidTipHand);
                // Parented to the button, so a local position of zero puts the hand on it.
                hand.transform.parent = buttonImage.transform;
                hand.transform.GetComponentInChildren<Canvas>(true).sortingOrder = 5;
                hand.transform.GetComponentInChildren<Canvas>(true).sortingLayerName = SortingLayer.Panel.ToString();
                hand.transform.localPosition = Vector3.zero;
                hand.transform.localScale = Vector3.one;
                HandAni = hand.GetComponentInChildren<Animator>(true);
            }
            // The trigger fires on every call while the conditions hold, including each ShowText.
            HandAni.SetTrigger("isClick");
        }
        else
        {
            if (hand != null)
            {
                hand.transform.GetComponentInChildren<Canvas>(true).sortingOrder = 3;
                hand.transform.GetComponentInChildren<Canvas>(true).sortingLayerName = SortingLayer.Tip.ToString();
                ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.GuidTipHand, hand);
                hand = null;
                HandAni = null;
            }
        }
    }
}
