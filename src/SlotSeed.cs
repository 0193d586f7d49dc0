/*
 * Builds the seed-priced shop row in the same way as the gold row, but paid for with seeds. Init
 * recycles the previous offers, then adds a seed-power offer and a total-profit offer. For each
 * planted crop it adds a profit, a count and a crop-price offer, each gated on affordability or on
 * how many offers are already listed. Several offers cycle through their value table and scale the
 * base price once per completed cycle. The list is then sorted by price, the hierarchy is
 * reordered and the row is resized; SlotMain copies the cheapest entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SlotSeed : SlotBase
{
    /// <summary>
    /// Parallel lists, as in the gold slot: goodsTypeList[i] names the pool that goodsList[i]
    /// returns to.
    /// </summary>
    internal List<GameObject> goodsList = new List<GameObject>();
    internal List<GoodsType> goodsTypeList = new List<GoodsType>();

    public override void Init()
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            ManagerBase<ManagerPool>.Instance.goods.RecycleObject(goodsTypeList[i], goodsList[i]);
        }
        goodsList.Clear();
        goodsTypeList.Clear();

        List<CropType> cropTypeList = new List<CropType>();
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            if (FarmController.Instance.fields[i].crop != null)
            {
                cropTypeList.Add(FarmController.Instance.fields[i].crop.cropType);
            }
        }

        // 种子能量
        int goodsIndex = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAddSeedPower);
        // Seed power is a one-way tier ladder: after the last entry of seed_AddSeedPowerValue it
        // is no longer offered.
        if (goodsIndex < ManagerData.Instance.dataGoods.seed_AddSeedPowerValue.Count)
        {
            int value = ManagerData.Instance.dataGoods.seed_AddSeedPowerValue[goodsIndex];
            GoldNum proie = ManagerData.Instance.dataGoods.seed_AddSeedPowerPrice[goodsIndex];
            // Affordable offers are always added; unaffordable ones only while the list is below
            // its threshold. Since the threshold compares against the running count, offers built
            // earlier in this method are the likeliest to appear when unaffordable.
            if (ManagerData.Instance.dataSeed.GetSeedCount() >= proie || goodsList.Count < 4)
            {
                GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.SeedAddSeedPower);
                offer.transform.SetParent(this.transform);
                offer.transform.localScale = Vector3.one;
                offer.GetComponent<GoodsBase>().Init(CropType.Crop1, proie, value);
                goodsList.Add(offer);
                goodsTypeList.Add(GoodsType.SeedAddSeedPower);
            }
        }

        // 总产量
        int index = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAllProfits) % ManagerData.Instance.dataGoods.seed_AllProfitsValue.Count;
        // The purchase count splits into a tier and a cycle. With 5 values and 12 purchases, index
        // is 12 % 5 = 2 and count is 12 / 5 = 2, so the price is seed_AllProfitsPrice[2] × 100.
        if (index < ManagerData.Instance.dataGoods.seed_AllProfitsValue.Count)
        {
            int value = ManagerData.Instance.dataGoods.seed_AllProfitsValue[index];
            // Each full cycle through the values multiplies the price by 10. From 30 cycles on, the
            // offer is dropped.
            int count = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAllProfits) / ManagerData.Instance.dataGoods.seed_AllProfitsValue.Count;
            GoldNum proie = ManagerData.Instance.dataGoods.seed_AllProfitsPrice[index];
            if (count < 30)
            {
                for (int i = 0; i < count; i++)
                {
                    proie *= 10;
                }
                GoldNum proieCount = count < 50 ? proie : new GoldNum("100ZZ");
                if (ManagerData.Instance.dataSeed.GetSeedCount() >= proieCount || goodsList.Count < 4)
                {
                    GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.SeedAllProfits);
                    offer.transform.SetParent(this.transform);
                    offer.transform.localScale = Vector3.one;
                    offer.GetComponent<GoodsBase>().Init(CropType.Crop1, proieCount, value);
                    goodsList.Add(offer);
                    goodsTypeList.Add(GoodsType.SeedAllProfits);
                }
            }
        }

        // 产量
        for (int i = 0; i < cropTypeList.Count; i++)
        {
            CropType cropType = cropTypeList[i];

            // Profit upgrades do not cycle: a crop with a positive count gets its next tier until
            // seed_ProfitsValue runs out, priced from that crop's own price row.
            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0)
            {
                int tierIndex = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedCropProfits, cropType);
                if (tierIndex < ManagerData.Instance.dataGoods.seed_ProfitsValue.Count)
                {
                    int value = ManagerData.Instance.dataGoods.seed_ProfitsValue[tierIndex];
                    GoldNum proie = ManagerData.Instance.dataGoods.seed_ProfitsPrice[(int)cropType][tierIndex];
                    if (ManagerData.Instance.dataSeed.GetSeedCount() >= proie || goodsList.Count < 4)
                    {
                        GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.SeedCropProfits);
                        offer.transform.SetParent(this.transform);
                        offer.transform.localScale = Vector3.one;
                        offer.GetComponent<GoodsBase>().Init(cropType, proie, value);
                        goodsList.Add(offer);
                        goodsTypeList.Add(GoodsType.SeedCropProfits);
                    }
                }

            }
        }

        // 个数
        for (int i = 0; i < cropTypeList.Count; i++)
        {
            CropType cropType = cropTypeList[i];

            // Count offers appear only for crops whose count on this farm is from 1 to 1399.
            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0 && ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) < 1400)
            {
                // Tier and cycle come from the purchase count as in the total-profit offer, but
                // each cycle multiplies the price by 1000. With 4 values and 9 purchases, the tier
                // is 1, count is 2, and the price is seed_AddCountPrice[crop][1] × 1,000,000.
                int tierIndex = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAddCropCount, cropType) % ManagerData.Instance.dataGoods.seed_AddCountValue.Count;
                if (tierIndex < ManagerData.Instance.dataGoods.seed_AddCountValue.Count)
                {
                    int value = ManagerData.Instance.dataGoods.seed_AddCountValue[tierIndex];
                    int count = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedAddCropCount, cropType) / ManagerData.Instance.dataGoods.seed_AddCountValue.Count;
                    GoldNum proie = ManagerData.Instance.dataGoods.seed_AddCountPrice[(int)cropType][tierIndex];
                    // 贵的商品不再刷新
                    if (count < 43)
                    {
                        for (int j = 0; j < count; j++)
                        {
                            proie *= 1000;
                        }
                    }
                    // From 43 cycles on the offer is not dropped; it is priced with a fixed
                    // GoldNum parsed from a literal instead. The gate below uses a threshold of 6
                    // rather than 4.
                    GoldNum proieCount = count < 43 ? proie : new GoldNum("25ZZ");
                    if (ManagerData.Instance.dataSeed.GetSeedCount() >= proieCount || goodsList.Count < 6)
                    {
                        GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.SeedAddCropCount);
                        offer.transform.SetParent(this.transform);
                        offer.transform.localScale = Vector3.one;
                        offer.GetComponent<GoodsBase>().Init(cropType, proieCount, value);
                        goodsList.Add(offer);
                        goodsTypeList.Add(GoodsType.SeedAddCropCount);
                    }
                }
            }
        }

        // 价格
        for (int i = 0; i < cropTypeList.Count; i++)
        {
            CropType cropType = cropTypeList[i];

            // Crop-price cuts cycle like the total-profit offer: × 10 per completed cycle and
            // dropped from 30 cycles on. Their gate lets unaffordable offers in while fewer than 8
            // are listed.
            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0)
            {
                int tierIndex = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedCutCropPrice, cropType) % ManagerData.Instance.dataGoods.seed_CutAddCountPriceValue.Count;
                if (tierIndex < ManagerData.Instance.dataGoods.seed_CutAddCountPriceValue.Count)
                {
                    int value = ManagerData.Instance.dataGoods.seed_CutAddCountPriceValue[tierIndex];
                    int count = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.SeedCutCropPrice, cropType) / ManagerData.Instance.dataGoods.seed_CutAddCountPriceValue.Count;
                    GoldNum proie = ManagerData.Instance.dataGoods.seed_CutAddCountPricePrice[(int)cropType][tierIndex];
                    if (count < 30)
                    {
                        for (int j = 0; j < count; j++)
                        {
                            proie *= 10;
                        }

                        GoldNum proieCount = proie;
                        if (ManagerData.Instance.dataSeed.GetSeedCount() >= proieCount || goodsList.Count < 8)
                        {
                            GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.SeedCutCropPrice);
                            offer.transform.SetParent(this.transform);
                            offer.transform.localScale = Vector3.one;
                            offer.GetComponent<GoodsBase>().Init(cropType, proieCount, value);
                            goodsList.Add(offer);
                            goodsTypeList.Add(GoodsType.SeedCutCropPrice);
                        }
                    }
                }
            }
        }

        // 价格排序
        for (int i = 0; i < goodsList.Count; i++)
        {
            for (int j = i + 1; j < goodsList.Count; j++)
            {
                // Swap sort by price that moves each type together with its object, so recycling
                // stays aligned; index 0 ends up holding the cheapest offer.
                if (goodsList[i].GetComponent<GoodsBase>().price > goodsList[j].GetComponent<GoodsBase>().price)
                {
                    GameObject _goodsTemp = goodsList[i];
                    GoodsType _goodsTypeTemp = goodsTypeList[i];
                    goodsList[i] = goodsList[j];
                    goodsTypeList[i] = goodsTypeList[j];
                    goodsList[j] = _goodsTemp;
                    goodsTypeList[j] = _goodsTypeTemp;
                }
            }
        }

        // Sibling order follows the sorted list, so the grid lays out offers cheapest first.
        for (int i = 0; i < goodsList.Count; i++)
        {
            goodsList[i].transform.SetAsLastSibling();
        }

        // 调整大小
        float width = goodsList.Count <= 3 ? 237 * goodsList.Count + 70 * (goodsList.Count - 1) : 237 * goodsList.Count + 20 * (goodsList.Count - 1);
        // Same width rule as the gold row, with the grid spacing set to match; e.g. 4 offers give
        // 4×237 + 3×20 = 1008.
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        GetComponent<GridLayoutGroup>().spacing = goodsList.Count <= 3 ? new Vector2(70, 0) : new Vector2(20, 0);
    }
}
