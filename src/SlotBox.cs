/*
 * Fills the box shop slot with pooled items. Each Init recycles the previous items, then adds a
 * gold single box priced by purchase count and a diamond three-box item. A diamond golden-box item
 * is added only while some crop is below level 5. The two lists keep each item with its type so
 * the next Init can recycle it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotBox : SlotBase
{
    /// <summary>
    /// Parallel lists: entry i of goodsTypeList is the pool key for goodsList[i].
    /// </summary>
    internal List<GameObject> goodsList = new List<GameObject>();
    internal List<GoodsType> goodsTypeList = new List<GoodsType>();

    public override void Init()
    {
        // allAtLevel5 ends up true only when every crop is at level 5 or higher.
        bool allAtLevel5 = true;
        // Stops at the first crop below level 5.
        for (int i = 0; i < ManagerData.cropCount; i++)
        {
            if (ManagerBase<ManagerData>.Instance.dataCrop.GetLevel((CropType)i) < 5)
            {
                allAtLevel5 = false;
                break;
            }
        }

        // Recycled before clearing, so the lists never drop a pooled object without returning it.
        for (int i = 0; i < goodsList.Count; i++)
        {
            ManagerBase<ManagerPool>.Instance.goods.RecycleObject(goodsTypeList[i], goodsList[i]);
        }
        goodsList.Clear();
        goodsTypeList.Clear();

        GoldNum gold_BoxPrice;
        // Clamps to the last price once the purchase count passes the table, e.g. with 3 prices
        // and index 5, price[2] is used.
        if (ManagerBase<ManagerData>.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAddOneBox, CropType.Crop1) < ManagerBase<ManagerData>.Instance.dataGoods.gold_BoxPrice.Count)
        {
            gold_BoxPrice = ManagerBase<ManagerData>.Instance.dataGoods.gold_BoxPrice[ManagerBase<ManagerData>.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAddOneBox, CropType.Crop1)];
        }
        else
        {
            gold_BoxPrice = ManagerBase<ManagerData>.Instance.dataGoods.gold_BoxPrice[ManagerBase<ManagerData>.Instance.dataGoods.gold_BoxPrice.Count - 1];
        }
        GameObject gold_AddOneBox = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.GoldAddOneBox);
        gold_AddOneBox.transform.SetParent(transform);
        gold_AddOneBox.transform.localScale = Vector3.one;
        gold_AddOneBox.GetComponent<GoodsBase>().Init(CropType.Crop1, gold_BoxPrice, 1);
        goodsList.Add(gold_AddOneBox);
        goodsTypeList.Add(GoodsType.GoldAddOneBox);

        GameObject diamond_Add3Box = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.DiamondAdd3Box);
        diamond_Add3Box.transform.SetParent(transform);
        diamond_Add3Box.transform.localScale = Vector3.one;
        // Price comes from diamond_GoodsPrice[5] as a GoldNum; the value passed is 3.
        diamond_Add3Box.GetComponent<GoodsBase>().Init(CropType.Crop1, new GoldNum(ManagerBase<ManagerData>.Instance.dataGoods.diamond_GoodsPrice[5].ToString()), 3);
        goodsList.Add(diamond_Add3Box);
        goodsTypeList.Add(GoodsType.DiamondAdd3Box);

        // The golden-box item is added only while at least one crop is below level 5.
        if (allAtLevel5 == false)
        {
            GameObject diamond_AddGoldenBox = ManagerBase<ManagerPool>.Instance.goods.GetObject(GoodsType.DiamondAddGoldenBox);
            diamond_AddGoldenBox.transform.SetParent(transform);
            diamond_AddGoldenBox.transform.localScale = Vector3.one;
            diamond_AddGoldenBox.GetComponent<GoodsBase>().Init(CropType.Crop1, new GoldNum(ManagerBase<ManagerData>.Instance.dataGoods.diamond_GoodsPrice[6].ToString()), 3);
            goodsList.Add(diamond_AddGoldenBox);
            goodsTypeList.Add(GoodsType.DiamondAddGoldenBox);

            if (ManagerBase<ManagerData>.Instance.dataGoods.GetFreeGoldBoxCount() > 0)
            {
                // Moves the golden box to sibling index 1 in the layout while a free golden box is
                // held.
                diamond_AddGoldenBox.transform.SetSiblingIndex(1);
            }
        }
    }
}
