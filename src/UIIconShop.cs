/*
 * Keeps the shop icon's visibility, hint badge and guide hand in step with game data. Init hooks
 * GuidShow and ShowTip to guide, gold, seed and goods events, so each change re-runs them.
 * GuidShow and Show slide the icon in from step 5 of the guide, hide it during the sun bonus, and
 * at step 5 add a pointing hand once gold passes 1000. ShowTip lights the badge when some
 * gold-priced or seed-priced good for the crops in the fields can be afforded. ButtonShop sets
 * isClick, which keeps GuidShow from spawning the hand again, and opens the shop on its main tab.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class UIIconShop : UIBase
{
    /// <summary>
    /// Pooled guide hand; null whenever no hand is on screen, which GuidShow uses to decide between
    /// spawning and retiring it.
    /// </summary>
    GameObject hand;
    Animator HandAni;
    /// <summary>
    /// Set by the first shop click; from then on GuidShow never spawns the hand.
    /// </summary>
    bool isClick;
    /// <summary>
    /// Anchored position captured in Init; showing slides back to its x and hiding slides to 400
    /// units past it.
    /// </summary>
    Vector3 restPos;
    /// <summary>
    /// Badge toggled by ShowTip.
    /// </summary>
    public GameObject tip;
    internal override void Init()
    {
        base.Init();
        ShowTip();
        FarmController.Instance.uIIconShop = this;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        ManagerData.Instance.dataSeed.OnSeedGold += ShowTip;
        ManagerData.Instance.dataGold.OnChangeGold += ShowTip;
        ManagerData.Instance.dataGold.OnChangeGold += GuidShow;
        ManagerData.Instance.dataGoods.OnGoodsBought += ShowTip;
        // Captured before the GuidShow call below, because GuidShow calls Show, which tweens
        // toward restPos.
        restPos = rectTransform.anchoredPosition;
        // GuidShow is also subscribed to gold changes so the 1000 gold test re-runs as gold grows;
        // it unsubscribes itself once the hand appears.
        GuidShow();
    }

    void GuidShow()
    {
        // Visibility is settled first; Show may still force a hide below step 5 or during the sun
        // bonus.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() >= 5)
        {
            Show(true);
        }
        else
        {
            Show(false);
        }

        // The hand is spawned only at exactly step 5, only if none exists and the shop was never
        // clicked. Any other call while a hand exists, even one still at step 5, falls to the else
        // branch and retires it.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() == 5 && hand == null && !isClick)
        {
            // Strictly greater: with exactly 1000 gold no hand is spawned and the gold handler
            // stays subscribed.
            if (ManagerData.Instance.dataGold.GetGoldCount() > new GoldNum("1000"))
            {
                hand = ManagerPool.Instance.prefab.GetObject(PrefabType.GuidTipHand);
                // With overrideSorting off, the hand's nested canvas draws in the sort order of
                // its parent canvas instead of its own.
                hand.GetComponentInChildren<Canvas>().overrideSorting = false;
                hand.transform.parent = transform;
                hand.transform.localPosition = Vector3.zero;
                hand.transform.localScale = Vector3.one;
                // Tilted -50 degrees about z, placed at the icon's centre at unit scale.
                hand.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -50));
                HandAni = hand.GetComponentInChildren<Animator>();
                HandAni.SetTrigger("isClick");
                // Once the hand shows, gold changes no longer need checking.
                ManagerData.Instance.dataGold.OnChangeGold -= GuidShow;
            }
        }
        else if (hand != null)
        {
            HandAni.SetTrigger("isDisappear");
            // Handed back to the pool with 0.333f just after the disappear trigger; clearing both
            // fields lets a later step-5 call spawn a new hand.
            ManagerPool.Instance.prefab.RecycleObject(PrefabType.GuidTipHand,hand,0.333f );
            hand = null;
            HandAni = null;
        }
    }

    internal override void Show(bool show)
    {
        // base.Show gets the requested value before the guide and sun-bonus overrides apply.
        base.Show(show);
        // Below step 5 or during the sun bonus the icon is forced hidden whatever the caller
        // asked.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 5 || FarmController.Instance.isSunBonus)
        {
            show = false;
        }
        // Returning on an unchanged state keeps repeated calls from starting a fresh tween each
        // time.
        if (isShow == show)
            return;
        isShow = show;
        if (show)
        {
            rectTransform.DOAnchorPosX(restPos.x, 0.2f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            // Hidden by sliding 400 units along x from the resting spot over 0.2 seconds.
            rectTransform.DOAnchorPosX(restPos.x + 400, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    void ShowTip()
    {
        // The || evaluates HaveSeedGoods only when no gold good is affordable.
        tip.SetActive(HaveGoldGoods()||HaveSeedGoods());
    }

    /// <summary>
    /// Lists the crop type of every field that has a crop, repeating a type once per field that
    /// grows it, then checks four gold goods: cut produce time, all profits, per-crop automation
    /// and per-crop profits. Any affordable one sets isTip, and every check still runs.
    /// </summary>
    bool HaveGoldGoods()
    {
        bool isTip = false;
        List<CropType> crops = new List<CropType>();
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {

            if (FarmController.Instance.fields[i].crop != null)
            {
                crops.Add(FarmController.Instance.fields[i].crop.cropType);
            }
        }
        int goodsIndex0 = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldCutTime);
        // A goods index at or past the value table's length means no further level is offered, so
        // the good adds no hint.
        if (goodsIndex0 < ManagerData.Instance.dataGoods.gold_CutProduceTimeValue.Count)
        {
            int value = ManagerData.Instance.dataGoods.gold_CutProduceTimeValue[goodsIndex0];
            GoldNum price = ManagerData.Instance.dataGoods.gold_CutProduceTimePrice[goodsIndex0];

            // Compared against the current gold balance; an equal balance counts as affordable.
            if (ManagerData.Instance.dataGold.GetGoldCount() >= price)
            {
                isTip = true;
            }
        }
        int goodsIndex1 = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAllProfits);
        if (goodsIndex1 < ManagerData.Instance.dataGoods.gold_AllProfitsValue.Count)
        {
            int value = ManagerData.Instance.dataGoods.gold_AllProfitsValue[goodsIndex1];
            GoldNum price = ManagerData.Instance.dataGoods.gold_AllProfitsPrice[goodsIndex1];

            if (ManagerData.Instance.dataGold.GetGoldCount() >= price)
            {
                isTip = true;
            }
        }
        for (int i = 0; i < crops.Count; i++)
        {
            CropType cropType = crops[i];
            // Only crops the current farm holds at least one of are checked.
            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0)
            {
                int goodsIndex2 = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAutomatesProduction, cropType);
                // Automation adds a hint only while it is not yet bought; its price is looked up
                // by the crop type's integer value.
                if (ManagerData.Instance.dataCrop.GetAutomatesProduction(cropType) == false)
                {
                    GoldNum price = ManagerData.Instance.dataGoods.gold_AutomatesPrice[(int)cropType];

                    if (ManagerData.Instance.dataGold.GetGoldCount() >= price)
                    {
                        isTip = true;
                    }
                }
            }
        }


        for (int i = 0; i < crops.Count; i++)
        {
            CropType cropType = crops[i];
            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0)
            {
                int goodsIndex2 = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldCropProfits, cropType);
                if (goodsIndex2 < ManagerData.Instance.dataGoods.gold_ProfitsValue.Count)
                {
                    int value = ManagerData.Instance.dataGoods.gold_ProfitsValue[goodsIndex2];
                    // Profit prices are stored per crop and then per level, so the crop picks the
                    // row and the goods index picks the entry.
                    GoldNum price = ManagerData.Instance.dataGoods.gold_ProfitsPrice[(int)cropType][goodsIndex2];

                    if (ManagerData.Instance.dataGold.GetGoldCount() >= price)
                    {
                        isTip = true;
                    }
                }
            }
        }
        return isTip;
    }

    /// <summary>
    /// Builds the same crop list as HaveGoldGoods but compares prices with the seed balance, over
    /// five seed goods. The last two per-crop checks stop at the first affordable crop.
    /// </summary>
    bool HaveSeedGoods()
    {
        bool isTip = false;
        List<CropType> crops = new List<CropType>();
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {

            if (FarmController.Instance.fields[i].crop != null)
            {
                crops.Add(FarmController.Instance.fields[i].crop.cropType);
            }
        }
        int goodsIndex03 = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAddSeedPower);
        if (goodsIndex03 < ManagerData.Instance.dataGoods.seed_AddSeedPowerValue.Count)
        {
            int value = ManagerData.Instance.dataGoods.seed_AddSeedPowerValue[goodsIndex03];
            GoldNum price = ManagerData.Instance.dataGoods.seed_AddSeedPowerPrice[goodsIndex03];

            if (ManagerData.Instance.dataSeed.GetSeedCount() >= price)
            {
                isTip = true;
            }
        }
        // The goods index is split into an entry within the price table (the remainder) and a tier
        // (the quotient). With a 10-entry table, index 23 gives entry 3 and tier 2, so the loop
        // below multiplies the price by 10 twice, making it 100 times the table price. An empty
        // table would make this divide by zero.
        int goodsIndex11 = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAllProfits) % ManagerData.Instance.dataGoods.seed_AllProfitsValue.Count;
        if (goodsIndex11 < ManagerData.Instance.dataGoods.seed_AllProfitsValue.Count)
        {
            // The tier is the number of full cycles through the table, as in SlotSeed.
            int index = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAllProfits) / ManagerData.Instance.dataGoods.seed_AllProfitsValue.Count;
            GoldNum price = ManagerData.Instance.dataGoods.seed_AllProfitsPrice[goodsIndex11];
            
            // From tier 30 on this good adds no hint.
            if (index < 30)
            {
                for (int i = 0; i < index; i++)
                {
                    price *= 10;
                }
                GoldNum currentPrice = index < 50 ? price : new GoldNum("100ZZ");
                if (ManagerData.Instance.dataSeed.GetSeedCount() >= currentPrice)
                {
                    isTip = true;
                }
            }
        }
        for (int i = 0; i < crops.Count; i++)
        {
            CropType cropType = crops[i];
            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0)
            {
                int goodsIndex2 = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedCropProfits, cropType);
                if (goodsIndex2 < ManagerData.Instance.dataGoods.seed_ProfitsValue.Count)
                {
                    int value = ManagerData.Instance.dataGoods.seed_ProfitsValue[goodsIndex2];
                    GoldNum price = ManagerData.Instance.dataGoods.seed_ProfitsPrice[(int)cropType][goodsIndex2];

                    if (ManagerData.Instance.dataSeed.GetSeedCount() >= price)
                    {
                        isTip = true;
                    }
                }
            }
        }

        for (int i = 0; i < crops.Count; i++)
        {
            CropType cropType = crops[i];
            // Crops are checked only while the farm holds between 1 and 1399 of them.
            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0
                &&ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) < 1400)
            {
                // Same split as the all-profits good, but each tier multiplies the price by 1000:
                // index 2 with a 2-entry table is entry 0, tier 1, so 1000 times the table price.
                int goodsIndex3 = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAddCropCount, cropType) % ManagerData.Instance.dataGoods.seed_AddCountValue.Count;
                if (goodsIndex3 < ManagerData.Instance.dataGoods.seed_AddCountValue.Count)
                {
                    int value = ManagerData.Instance.dataGoods.seed_AddCountValue[goodsIndex3];
                    int index = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAddCropCount, cropType) / ManagerData.Instance.dataGoods.seed_AddCountValue.Count;
                    GoldNum price = ManagerData.Instance.dataGoods.seed_AddCountPrice[(int)cropType][goodsIndex3];

                    if (index < 43)
                    {
                        for (int j = 0; j < index; j++)
                        {
                            price *= 1000;
                        }
                    } 
                    // From tier 43 on, a fixed GoldNum constant stands in for the scaled price.
                    GoldNum currentPrice = index < 43 ? price : new GoldNum("25ZZ");
                    if (ManagerData.Instance.dataSeed.GetSeedCount() >= currentPrice)
                    {
                        isTip = true;
                        // One affordable crop is enough, so the other crops are not checked.
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < crops.Count; i++)
        {
            
            CropType cropType = crops[i];
            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0)
            {
                // Cut-price goods scale by 10 per tier like all profits, have no fixed fallback,
                // and add no hint from tier 30 on.
                int goodsIndex4 = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedCutCropPrice, cropType) % ManagerData.Instance.dataGoods.seed_CutAddCountPriceValue.Count;
                if(goodsIndex4 < ManagerData.Instance.dataGoods.seed_CutAddCountPriceValue.Count)
                {
                    int value = ManagerData.Instance.dataGoods.seed_CutAddCountPriceValue[goodsIndex4];
                    int index = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedCutCropPrice, cropType) / ManagerData.Instance.dataGoods.seed_CutAddCountPriceValue.Count;
                    GoldNum price = ManagerData.Instance.dataGoods.seed_CutAddCountPricePrice[(int)cropType][goodsIndex4];

                    if (index < 30)
                    {
                        for (int j = 0; j < index; j++)
                        {
                            price *= 10;
                        }
                        GoldNum currentPrice = price;
                        if (ManagerData.Instance.dataSeed.GetSeedCount() >= currentPrice)
                        {
                            isTip = true;
                            break;
                        }
                    }
                   
                }
               
            }
        }
        return isTip;
    }

    public void ButtonShop()
    {
        // Setting isClick doesn't remove a shown hand; the hand is retired the next time GuidShow
        // runs.
        isClick = true;
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        // Stored in a static before the panel opens so the shop panel starts on its main tab.
        PanelShop.shopType = ShopType.Main;
        ManagerPanel.Instance.EnterPanel(PanelType.PanelShop);
    }
}
