/*
 * Builds the main shop row from the three specialised slots. Init recycles its own previous offers
 * and reinitialises the gold, seed and diamond slots. It then takes one random diamond good plus
 * fresh pooled copies of the first seed and first gold offers, and sizes the row for these plus
 * two ad entries. Because those slots sort their lists by price, the copies are their cheapest
 * offers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SlotMain : SlotBase
{
	public SlotGold slotGold;
	public SlotSeed slotSeed;
	public SlotDiamond slotDiamond;
	internal List<GameObject> goodsList = new List<GameObject>();
	internal List<GoodsType> goodsTypeList = new List<GoodsType>();

	public override void Init()
	{
		// 回收之前的商品物体
		for (int i = 0; i < goodsList.Count; i++)
		{
			ManagerBase<ManagerPool>.Instance.goods.RecycleObject(goodsTypeList[i], goodsList[i]);
		}
		goodsList.Clear();
		goodsTypeList.Clear();

		// These calls must run before the lists below are read. slotDiamond.Init also pulls every
		// diamond good back under its own slot, so a random one can be taken again each time.
		slotGold.Init();
		slotSeed.Init();
		slotDiamond.Init();

        // 钻石商品总有个
        slotDiamond.goods[Random.Range(0, slotDiamond.goods.Length)].transform.SetParent(transform);

        // 从种子商品列表里取第一个（主商店中 种子商品只取1个）
        if (slotSeed.goodsList.Count > 0)
        {
            // A new pooled object is taken instead of moving the seed slot's own, so both rows can
            // show the offer. Its crop type, price and value are copied from slotSeed's first
            // entry.
            GoodsBase _goodsBase = ManagerBase<ManagerPool>.Instance.goods.GetObject(slotSeed.goodsTypeList[0]).GetComponent<GoodsBase>();
            _goodsBase.transform.SetParent(this.transform);
            _goodsBase.transform.localScale = Vector3.one;

            CropType _cropType = slotSeed.goodsList[0].GetComponent<GoodsBase>().cropType;
            GoldNum _price = slotSeed.goodsList[0].GetComponent<GoodsBase>().price;
            float _value = slotSeed.goodsList[0].GetComponent<GoodsBase>().value;
            _goodsBase.GetComponent<GoodsBase>().Init(_cropType, _price, _value);
            goodsList.Add(_goodsBase.gameObject);
            goodsTypeList.Add(slotSeed.goodsTypeList[0]);
        }

        // 从金币商品列表里取第一个（主商店中 金币商品只取1个）
        if (slotGold.goodsList.Count > 0)
        {
            GoodsBase _goodsBase = ManagerBase<ManagerPool>.Instance.goods.GetObject(slotGold.goodsTypeList[0]).GetComponent<GoodsBase>();
            _goodsBase.transform.SetParent(this.transform);
            _goodsBase.transform.localScale = Vector3.one;

            CropType _cropType = slotGold.goodsList[0].GetComponent<GoodsBase>().cropType;
            GoldNum _price = slotGold.goodsList[0].GetComponent<GoodsBase>().price;
            float _value = slotGold.goodsList[0].GetComponent<GoodsBase>().value;
            _goodsBase.GetComponent<GoodsBase>().Init(_cropType, _price, _value);
            goodsList.Add(_goodsBase.gameObject);
            goodsTypeList.Add(slotGold.goodsTypeList[0]);
        }

        // 调整大小 +2是因为多了2个ad内容
        float width = goodsList.Count <= 1 ? 237 * (goodsList.Count + 2) + 70 * (goodsList.Count + 1) : 237 * (goodsList.Count + 2) + 20 * (goodsList.Count + 1);
        // Width counts the offers plus two ad entries and the gaps among them. For example, one
        // offer gives 3×237 + 2×70 = 851, and two offers give 4×237 + 3×20 = 1008.
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        GetComponent<GridLayoutGroup>().spacing = goodsList.Count <= 1 ? new Vector2(70, 0) : new Vector2(20, 0);
    }
}
