/*
 * Builds the gold-priced shop row from the farm's current state. Init first returns the previous
 * offers to the goods pool. Then, for each crop planted in a field, it may add an automation offer
 * and a per-crop profit upgrade, followed by single offers for cutting production time, raising
 * all profits and adding seed power. The offers are sorted by price, reordered in the hierarchy,
 * and the row width and spacing are resized to fit. SlotMain reads goodsList and goodsTypeList
 * after calling Init, so both lists must stay index-aligned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SlotGold : SlotBase
{
    /// <summary>
    /// goodsList and goodsTypeList are parallel: the type at entry i is what RecycleObject needs to
    /// return object i to the right pool.
    /// </summary>
    internal List<GameObject> goodsList = new List<GameObject>();
    internal List<GoodsType> goodsTypeList = new List<GoodsType>();

    public override void Init()
    {
        // Recycling before clearing means repeated Init calls hand every earlier object back to
        // the pool; the lists are emptied only after all of them are returned.
        for (int i = 0; i < goodsList.Count; i++)
        {
            ManagerBase<ManagerPool>.Instance.goods.RecycleObject(goodsTypeList[i], goodsList[i]);
        }
        goodsList.Clear();
        goodsTypeList.Clear();

        // Collects the crop type of each field that currently holds a crop; fields without a crop
        // add nothing.
        List<CropType> cropTypeList = new List<CropType>();
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            if (FarmController.Instance.fields[i].crop != null)
            {
                cropTypeList.Add(FarmController.Instance.fields[i].crop.cropType);
            }
        }
        for (int i = 0; i < cropTypeList.Count; i++)
        {
            CropType cropType = cropTypeList[i];

            // Automation is offered only for crops whose count on the current farm is above zero
            // and that do not yet produce automatically. The offer is initialized with value 0.
            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0)
            {
                int goodsIndex = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAutomatesProduction, cropType);
                if (ManagerData.Instance.dataCrop.GetAutomatesProduction(cropType) == false)
                {
                    int value = 0;
                    GoldNum proie = ManagerData.Instance.dataGoods.gold_AutomatesPrice[(int)cropType];
                    // An offer is added when the player can afford it, or while fewer than 4
                    // offers are listed, so early offers appear even when too expensive. For
                    // example, with 2 offers listed an unaffordable one is still added; with 4 it
                    // is not.
                    if (ManagerData.Instance.dataGold.GetGoldCount() >= proie || goodsList.Count < 4)
                    {
                        GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.GoldAutomatesProduction);
                        offer.transform.SetParent(this.transform);
                        offer.transform.localScale = Vector3.one;
                        offer.GetComponent<GoodsBase>().Init(cropType, proie, value);
                        goodsList.Add(offer);
                        goodsTypeList.Add(GoodsType.GoldAutomatesProduction);
                    }
                }
            }


            if (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0)
            {
                int goodsIndex = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldCropProfits, cropType);
                // This crop's tier index selects both the value and the price from the crop's own
                // price row. Once the index reaches the end of gold_ProfitsValue, the offer is no
                // longer shown.
                if (goodsIndex < ManagerData.Instance.dataGoods.gold_ProfitsValue.Count)
                {
                    int value = ManagerData.Instance.dataGoods.gold_ProfitsValue[goodsIndex];
                    GoldNum proie = ManagerData.Instance.dataGoods.gold_ProfitsPrice[(int)cropType][goodsIndex];
                    if (ManagerData.Instance.dataGold.GetGoldCount() >= proie || goodsList.Count < 4)
                    {
                        GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.GoldCropProfits);
                        offer.transform.SetParent(this.transform);
                        offer.transform.localScale = Vector3.one;
                        offer.GetComponent<GoodsBase>().Init(cropType, proie, value);
                        goodsList.Add(offer);
                        goodsTypeList.Add(GoodsType.GoldCropProfits);
                    }
                }
            }
        }

        // The cut-time, all-profits and seed-power offers are global: each uses one tier index, is
        // initialized with Crop1, and disappears after its last tier.
        int index = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldCutTime);
        if (index < ManagerData.Instance.dataGoods.gold_CutProduceTimeValue.Count)
        {
            int value = ManagerData.Instance.dataGoods.gold_CutProduceTimeValue[index];
            GoldNum proie = ManagerData.Instance.dataGoods.gold_CutProduceTimePrice[index];
            if (ManagerData.Instance.dataGold.GetGoldCount() >= proie || goodsList.Count < 4)
            {
                GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.GoldCutTime);
                offer.transform.SetParent(this.transform);
                offer.transform.localScale = Vector3.one;
                offer.GetComponent<GoodsBase>().Init(CropType.Crop1, proie, value);
                goodsList.Add(offer);
                goodsTypeList.Add(GoodsType.GoldCutTime);
            }
        }

        index = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAllProfits);
        if (index < ManagerData.Instance.dataGoods.gold_AllProfitsValue.Count)
        {
            int value = ManagerData.Instance.dataGoods.gold_AllProfitsValue[index];
            GoldNum proie = ManagerData.Instance.dataGoods.gold_AllProfitsPrice[index];
            if (ManagerData.Instance.dataGold.GetGoldCount() >= proie || goodsList.Count < 4)
            {
                GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.GoldAllProfits);
                offer.transform.SetParent(this.transform);
                offer.transform.localScale = Vector3.one;
                offer.GetComponent<GoodsBase>().Init(CropType.Crop1, proie, value);
                goodsList.Add(offer);
                goodsTypeList.Add(GoodsType.GoldAllProfits);
            }
        }

        index = ManagerData.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAddSeedPower);
        if (index < ManagerData.Instance.dataGoods.gold_AddSeedPowerValue.Count)
        {
            int value = ManagerData.Instance.dataGoods.gold_AddSeedPowerValue[index];
            GoldNum proie = ManagerData.Instance.dataGoods.gold_AddSeedPowerPrice[index];
            // Seed power uses a threshold of 6 instead of 4, so it still appears unaffordable
            // while up to five offers are already listed.
            if (ManagerData.Instance.dataGold.GetGoldCount() >= proie || goodsList.Count < 6)
            {
                GameObject offer = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.GoldAddSeedPower);
                offer.transform.SetParent(this.transform);
                offer.transform.localScale = Vector3.one;
                offer.GetComponent<GoodsBase>().Init(CropType.Crop1, proie, value);
                goodsList.Add(offer);
                goodsTypeList.Add(GoodsType.GoldAddSeedPower);
            }
        }

        // 价格排序
        for (int i = 0; i < goodsList.Count; i++)
        {
            for (int j = i + 1; j < goodsList.Count; j++)
            {
                // Pairwise swap sort, ascending by GoodsBase.price. Each swap moves the type
                // together with its object, keeping the parallel lists aligned; afterwards index 0
                // holds the cheapest offer, which SlotMain copies.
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

        // Moving each object to the last sibling in sorted order makes the hierarchy, and so the
        // GridLayoutGroup, show offers cheapest first.
        for (int i = 0; i < goodsList.Count; i++)
        {
            goodsList[i].transform.SetAsLastSibling();
        }

        // 调整大小
        float width = goodsList.Count <= 3 ? 237 * goodsList.Count + 70 * (goodsList.Count - 1) : 237 * goodsList.Count + 20 * (goodsList.Count - 1);
        // Width is 237 per offer plus gaps between offers: 70 for up to three offers, 20 beyond
        // that. For example, 3 offers give 3×237 + 2×70 = 851 and 5 offers give 5×237 + 4×20 =
        // 1265. The same gap is written to the grid spacing so the layout matches the computed
        // width.
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        GetComponent<GridLayoutGroup>().spacing = goodsList.Count <= 3 ? new Vector2(70, 0) : new Vector2(20, 0);
    }
}
