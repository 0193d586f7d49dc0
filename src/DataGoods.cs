/*
 * Loads the shop's price and upgrade tables from the GoodsData node of FixedData once, at
 * construction, into public lists. It keeps the player's owned goods, free box counts and the box
 * to open in PlayerPrefs. Most tables come from flat comma-separated text; the per-crop ones come
 * from one child element per CropType name. Each method that raises an event writes PlayerPrefs
 * first, so listeners read the saved value. OnFreeBoxChange and OnGoodsBought are cleared at the
 * end of every scene load, while OnOpenBox and OnChangeBox keep their handlers.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DataGoods
{
    // 商品opGoods刷新事件
    public Action OnGoodsBought;

    // 开箱子获得物品提示
    public Action<string> OnOpenBox;

    // 开箱子次数改变事件
    public Action OnFreeBoxChange;
    
    // 获得能力事件
    public Action<string> OnChangeBox;
    
    public List<int> gold_ProfitsValue = new List<int>();
    /// <summary>
    /// Indexed [crop][entry]: the outer index is the CropType value from 0 to cropCount - 1, and
    /// the inner list holds that crop's comma-separated prices.
    /// </summary>
    public List<List<GoldNum>> gold_ProfitsPrice = new List<List<GoldNum>>();
    public List<int> gold_AllProfitsValue = new List<int>();
    public List<GoldNum> gold_AllProfitsPrice = new List<GoldNum>();
    public List<int> gold_CutProduceTimeValue = new List<int>();
    public List<GoldNum> gold_CutProduceTimePrice = new List<GoldNum>();
    /// <summary>
    /// Holds one price per crop, at the index equal to the CropType value, each read from a single
    /// element rather than a list.
    /// </summary>
    public List<GoldNum> gold_AutomatesPrice = new List<GoldNum>();
    public List<GoldNum> gold_BoxPrice = new List<GoldNum>();
    public List<int> gold_AddSeedPowerValue = new List<int>();
    public List<GoldNum> gold_AddSeedPowerPrice = new List<GoldNum>();

    public List<int> seed_ProfitsValue = new List<int>();
    public List<List<GoldNum>> seed_ProfitsPrice = new List<List<GoldNum>>();
    public List<int> seed_AllProfitsValue = new List<int>();
    public List<GoldNum> seed_AllProfitsPrice = new List<GoldNum>();
    public List<int> seed_AddCountValue = new List<int>();
    public List<List<GoldNum>> seed_AddCountPrice = new List<List<GoldNum>>();
    public List<int> seed_CutAddCountPriceValue = new List<int>();
    public List<List<GoldNum>> seed_CutAddCountPricePrice = new List<List<GoldNum>>();
    public List<int> seed_AddSeedPowerValue = new List<int>();
    public List<GoldNum> seed_AddSeedPowerPrice = new List<GoldNum>();

    public List<int> diamond_GoodsPrice = new List<int>();

    public List<int> dollar_AddDiamondValue = new List<int>();
    /// <summary>
    /// Kept as raw text; unlike the other price lists, these are never turned into GoldNum or int.
    /// </summary>
    public List<string> dollar_AddDiamondPrice = new List<string>();

    /// <summary>
    /// Parallel to openBoxCropType: entry i of both comes from the same OpenData element.
    /// </summary>
    public List<int> openBoxLockIndex = new List<int>();

    public List<CropType> openBoxCropType = new List<CropType>();

    public DataGoods()
    {
        var xml = new XmlDocument();
        var textAss = (TextAsset)Resources.Load("Data/FixedData");
        xml.LoadXml(textAss.text);
        XmlNode goodsData = xml.SelectSingleNode("FixedData").SelectSingleNode("GoodsData");
        // The per-crop tables below loop over CropType values 0 to cropCount - 1 and look up a
        // child element named after each. The XML therefore needs one such element per crop, or
        // SelectSingleNode returns null and the InnerText access throws.
        int cropCount = ManagerData.cropCount;

        // GoldProfitsValue
        for (int i = 0, c = goodsData.SelectSingleNode("GoldProfitsValue").InnerText.Split(',').Length; i < c; i++)
        {
            // The loop bound is counted once, but the node is looked up and split again on every
            // pass. A non-numeric entry makes int.Parse throw and stops construction; the same
            // holds for every int list below.
            gold_ProfitsValue.Add(int.Parse(goodsData.SelectSingleNode("GoldProfitsValue").InnerText.Split(',')[i]));
        }

        // GoldProfitsPrice
        for (int i = 0; i < cropCount; i++)
        {
            // ((CropType)i).ToString() gives the name of the member whose value is i. If no member
            // has that value, it gives the number as text, which then matches no element.
            var goldProfitsPriceValue = goodsData.SelectSingleNode("GoldProfitsPrice").SelectSingleNode(((CropType)i).ToString()).InnerText;
            int c = goldProfitsPriceValue.Split(',').Length;
            List<GoldNum> crossGoldProfitsValue = new List<GoldNum>();
            for (int j = 0; j < c; j++)
            {
                crossGoldProfitsValue.Add(new GoldNum(goldProfitsPriceValue.Split(',')[j]));
            }
            gold_ProfitsPrice.Add(crossGoldProfitsValue);
        }

        // GoldAllProfits
        for (int i = 0, c = goodsData.SelectSingleNode("GoldAllProfits").InnerText.Split(',').Length; i < c; i++)
        {
            gold_AllProfitsValue.Add(int.Parse(goodsData.SelectSingleNode("GoldAllProfits").InnerText.Split(',')[i]));
        }

        // GoldAllProfitsPrice
        for (int i = 0, c = goodsData.SelectSingleNode("GoldAllProfitsPrice").InnerText.Split(',').Length; i < c; i++)
        {
            // These are the starting prices that AddGold_AllProfitsPrice multiplies in memory and
            // uses as the fallback for the saved price.
            gold_AllProfitsPrice.Add(new GoldNum(goodsData.SelectSingleNode("GoldAllProfitsPrice").InnerText.Split(',')[i]));
        }

        // GoldCutProduceTimeValue
        for (int i = 0, c = goodsData.SelectSingleNode("GoldCutProduceTimeValue").InnerText.Split(',').Length; i < c; i++)
        {
            gold_CutProduceTimeValue.Add(int.Parse(goodsData.SelectSingleNode("GoldCutProduceTimeValue").InnerText.Split(',')[i]));
        }

        // GoldCutProduceTimePrice
        for (int i = 0, c = goodsData.SelectSingleNode("GoldCutProduceTimePrice").InnerText.Split(',').Length; i < c; i++)
        {
            gold_CutProduceTimePrice.Add(new GoldNum(goodsData.SelectSingleNode("GoldCutProduceTimePrice").InnerText.Split(',')[i]));
        }

        // GoldAutomatesPrice
        for (int i = 0, c = cropCount; i < c; i++)
        {
            gold_AutomatesPrice.Add(new GoldNum(goodsData.SelectSingleNode("GoldAutomatesPrice").SelectSingleNode(((CropType)i).ToString()).InnerText));
        }

        // GoldAddSeedPowerValue
        for (int i = 0, c = goodsData.SelectSingleNode("GoldAddSeedPowerValue").InnerText.Split(',').Length; i < c; i++)
        {
            gold_AddSeedPowerValue.Add(int.Parse(goodsData.SelectSingleNode("GoldAddSeedPowerValue").InnerText.Split(',')[i]));
        }

        // GoldAddSeedPowerPrice
        for (int i = 0, c = goodsData.SelectSingleNode("GoldAddSeedPowerPrice").InnerText.Split(',').Length; i < c; i++)
        {
            gold_AddSeedPowerPrice.Add(new GoldNum(goodsData.SelectSingleNode("GoldAddSeedPowerPrice").InnerText.Split(',')[i]));
        }

        // GoldBoxPrice
        for (int i = 0, c = goodsData.SelectSingleNode("GoldBoxPrice").InnerText.Split(',').Length; i < c; i++)
        {
            gold_BoxPrice.Add(new GoldNum(goodsData.SelectSingleNode("GoldBoxPrice").InnerText.Split(',')[i]));
        }
        // Each OpenData element must contain both a PieceIndex child and a CropType child.
        XmlNodeList openBoxDatas = goodsData.SelectSingleNode("BoxData").SelectNodes("OpenData");

        for (int i = 0; i < openBoxDatas.Count; i++)
        {
            openBoxLockIndex.Add(int.Parse(openBoxDatas[i].SelectSingleNode("PieceIndex").InnerText));
            // CropType is read as an integer and cast, so any number is accepted even without a
            // matching member.
            openBoxCropType.Add((CropType)int.Parse(openBoxDatas[i].SelectSingleNode("CropType").InnerText));
        }


        // SeedProfitsValue
        for (int i = 0, c = goodsData.SelectSingleNode("SeedProfitsValue").InnerText.Split(',').Length; i < c; i++)
        {
            seed_ProfitsValue.Add(int.Parse(goodsData.SelectSingleNode("SeedProfitsValue").InnerText.Split(',')[i]));
        }

        // SeedProfitsPrice
        for (int i = 0; i < cropCount; i++)
        {
            // Uses the same [crop][entry] layout as gold_ProfitsPrice.
            var seedProfitsPriceValue = goodsData.SelectSingleNode("SeedProfitsPrice").SelectSingleNode(((CropType)i).ToString()).InnerText;
            int c = seedProfitsPriceValue.Split(',').Length;
            List<GoldNum> crossSeedProfitsValue = new List<GoldNum>();
            for (int j = 0; j < c; j++)
            {
                crossSeedProfitsValue.Add(new GoldNum(seedProfitsPriceValue.Split(',')[j]));
            }
            seed_ProfitsPrice.Add(crossSeedProfitsValue);
        }

        // SeedAllProfits
        for (int i = 0, c = goodsData.SelectSingleNode("SeedAllProfits").InnerText.Split(',').Length; i < c; i++)
        {
            seed_AllProfitsValue.Add(int.Parse(goodsData.SelectSingleNode("SeedAllProfits").InnerText.Split(',')[i]));
        }

        // SeedAllProfitsPrice
        for (int i = 0, c = goodsData.SelectSingleNode("SeedAllProfitsPrice").InnerText.Split(',').Length; i < c; i++)
        {
            seed_AllProfitsPrice.Add(new GoldNum(goodsData.SelectSingleNode("SeedAllProfitsPrice").InnerText.Split(',')[i]));
        }

        // SeedAddCountValue
        for (int i = 0, c = goodsData.SelectSingleNode("SeedAddCountValue").InnerText.Split(',').Length; i < c; i++)
        {
            seed_AddCountValue.Add(int.Parse(goodsData.SelectSingleNode("SeedAddCountValue").InnerText.Split(',')[i]));
        }

        // SeedAddCountPrice
        for (int i = 0; i < cropCount; i++)
        {
            var seedAddCountPriceValue = goodsData.SelectSingleNode("SeedAddCountPrice").SelectSingleNode(((CropType)i).ToString()).InnerText;
            int c = seedAddCountPriceValue.Split(',').Length;
            List<GoldNum> crossSeedAddCountValue = new List<GoldNum>();
            for (int j = 0; j < c; j++)
            {
                crossSeedAddCountValue.Add(new GoldNum(seedAddCountPriceValue.Split(',')[j]));
            }
            seed_AddCountPrice.Add(crossSeedAddCountValue);
        }

        // SeedCutAddCountPriceValue
        for (int i = 0, c = goodsData.SelectSingleNode("SeedCutAddCountValue").InnerText.Split(',').Length; i < c; i++)
        {
            // Filled from the SeedCutAddCountValue element, so the field name and the element name
            // differ; search by the element name when changing the XML.
            seed_CutAddCountPriceValue.Add(int.Parse(goodsData.SelectSingleNode("SeedCutAddCountValue").InnerText.Split(',')[i]));
        }

        // SeedCutAddCountPrice
        for (int i = 0; i < cropCount; i++)
        {
            var seedCutAddCountPriceValue = goodsData.SelectSingleNode("SeedCutAddCountPrice").SelectSingleNode(((CropType)i).ToString()).InnerText;
            int c = seedCutAddCountPriceValue.Split(',').Length;
            List<GoldNum> crossSeedCutAddCountPriceValue = new List<GoldNum>();
            for (int j = 0; j < c; j++)
            {
                crossSeedCutAddCountPriceValue.Add(new GoldNum(seedCutAddCountPriceValue.Split(',')[j]));
            }
            seed_CutAddCountPricePrice.Add(crossSeedCutAddCountPriceValue);
        }

        // SeedAddSeedPowerValue
        for (int i = 0, c = goodsData.SelectSingleNode("SeedAddSeedPowerValue").InnerText.Split(',').Length; i < c; i++)
        {
            seed_AddSeedPowerValue.Add(int.Parse(goodsData.SelectSingleNode("SeedAddSeedPowerValue").InnerText.Split(',')[i]));
        }

        // SeedAddSeedPowerPrice
        for (int i = 0, c = goodsData.SelectSingleNode("SeedAddSeedPowerPrice").InnerText.Split(',').Length; i < c; i++)
        {
            seed_AddSeedPowerPrice.Add(new GoldNum(goodsData.SelectSingleNode("SeedAddSeedPowerPrice").InnerText.Split(',')[i]));
        }

        // DiamondGoodsPrice
        for (int i = 0, c = goodsData.SelectSingleNode("DiamondGoodsPrice").InnerText.Split(',').Length; i < c; i++)
        {
            diamond_GoodsPrice.Add(int.Parse(goodsData.SelectSingleNode("DiamondGoodsPrice").InnerText.Split(',')[i]));
        }

        // AddDiamondValue
        for (int i = 0, c = goodsData.SelectSingleNode("AddDiamondCount").InnerText.Split(',').Length; i < c; i++)
        {
            dollar_AddDiamondValue.Add(int.Parse(goodsData.SelectSingleNode("AddDiamondCount").InnerText.Split(',')[i]));
        }

        // DollarGoodsPrice
        for (int i = 0, c = goodsData.SelectSingleNode("AddDiamondPrice").InnerText.Split(',').Length; i < c; i++)
        {
            dollar_AddDiamondPrice.Add(goodsData.SelectSingleNode("AddDiamondPrice").InnerText.Split(',')[i]);
        }

        //黑色来袭——去场景事件
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () => { OnFreeBoxChange = null; };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () => { OnGoodsBought = null; };

    }

    #region 包包里商品剩余数量

    /// <summary>
    /// 获取类型商品剩余数量
    /// </summary>
    /// <param name="goodsType"></param>
    /// <returns></returns>
    public int GetGoodsIndex(GoodsType goodsType)
    {
        // Keys are "GetGooodIndex" plus the GoodsType name, spelled exactly as here. Renaming the
        // prefix or an enum member would leave saved counts under the old key. A missing key reads
        // 0.
        return PlayerPrefs.GetInt("GetGooodIndex" + goodsType.ToString());
    }

    /// <summary>
    /// 获得作物物品剩余数量
    /// </summary>
    /// <param name="goodsType"></param>
    /// <param name="cropType"></param>
    /// <returns></returns>
    public int GetGoodsIndex(GoodsType goodsType, CropType cropType)
    {
        // The crop name is appended directly after the goods name with no separator, giving one
        // key per goods and crop pair.
        return PlayerPrefs.GetInt("GetGooodIndex" + goodsType.ToString() + cropType.ToString());
    }

    /// <summary>
    /// 设置类型商品数量
    /// </summary>
    /// <param name="goodsType"></param>
    /// <param name="value">数量</param>
    public void SetGoodsIndex(GoodsType goodsType, int value)
    {
        PlayerPrefs.SetInt("GetGooodIndex" + goodsType.ToString(), value);
        // Raised after the write, so handlers that call GetGoodsIndex see the new value.
        OnGoodsBought?.Invoke();
    }

    /// <summary>
    /// 设置作物商品数量
    /// </summary>
    /// <param name="goodsType"></param>
    /// <param name="cropType"></param>
    /// <param name="value">数量</param>
    public void SetGoodsIndex(GoodsType goodsType, CropType cropType, int value)
    {
        PlayerPrefs.SetInt("GetGooodIndex" + goodsType.ToString() + cropType.ToString(), value);
        OnGoodsBought?.Invoke();
    }

    /// <summary>
    /// 增加类型商品剩余数
    /// </summary>
    /// <param name="goodsType"></param>
    public void ChangeGoodsIndex(GoodsType goodsType, int value)
    {
        // Adds value to the saved count; a negative value subtracts, and the result is stored as
        // it comes out.
        PlayerPrefs.SetInt("GetGooodIndex" + goodsType.ToString(), GetGoodsIndex(goodsType) + value);
        OnGoodsBought?.Invoke();
        // Only this overload raises OnOpenBox, passing the change as text, e.g. 5 becomes "5"; the
        // crop overload below raises OnGoodsBought only.
        OnOpenBox?.Invoke(value + "");
    }

    /// <summary>
    /// 增加作物商品剩余数
    /// </summary>
    /// <param name="goodsType"></param>
    public void ChangeGoodsIndex(GoodsType goodsType, CropType cropType, int value)
    {
        PlayerPrefs.SetInt("GetGooodIndex" + goodsType.ToString() + cropType.ToString(), GetGoodsIndex(goodsType, cropType) + value);
        OnGoodsBought?.Invoke();
    }

    #endregion

    #region 包包里免费箱子数量

    /// <summary>
    /// 获取时光礼包数
    /// </summary>
    /// <returns></returns>
    public int GetFreeBoxCount()
    {
        // Reads 0 until a count has been saved.
        return PlayerPrefs.GetInt("FreeBoxCount");
    }

    public void ChangeFreeBoxCount(int value)
    {
        // OnFreeBoxChange fires for every change, but OnChangeBox fires only when boxes are added.
        // Here OnFreeBoxChange comes first; in ChangeFreeGoldBoxCount it comes second.
        PlayerPrefs.SetInt("FreeBoxCount", GetFreeBoxCount() + value);
        OnFreeBoxChange?.Invoke();
        if (value > 0)
        OnChangeBox?.Invoke(value + "");
    }

    
    /// <summary>
    /// 获取金币礼包数
    /// </summary>
    /// <returns></returns>
    public int GetFreeGoldBoxCount()
    {
        return PlayerPrefs.GetInt("FreeGoldBoxCount");
    }

    public void ChangeFreeGoldBoxCount(int value)
    {
        PlayerPrefs.SetInt("FreeGoldBoxCount", GetFreeGoldBoxCount() + value);
        if (value > 0)
        OnChangeBox?.Invoke(value + "");
        OnFreeBoxChange?.Invoke();
    }
    #endregion

    #region 包包里当前需要打开的箱子

    /// <summary>
    /// 获取当前需要打开的物品
    /// </summary>
    /// <returns></returns>
    public BoxType GetOpenBoxType()
    {
        // Enum.Parse throws unless ChangeOpenBoxType has saved a BoxType name before.
        return (BoxType)Enum.Parse(typeof(BoxType), PlayerPrefs.GetString("BoxType"));
    }

    public void ChangeOpenBoxType(BoxType boxType)
    {
        // Stores the enum name, which GetOpenBoxType parses back.
        PlayerPrefs.SetString("BoxType", boxType.ToString());
    }

    #endregion
    /// <summary>
    /// Each call multiplies the price by 1000, so after two calls the saved price is 1,000,000
    /// times the configured one. The saved text is read with the in-memory price as fallback, so
    /// the first call starts from the configured value.
    /// </summary>
    public void AddGold_AllProfitsPrice(int gold_AllProfitsIndex)
    {
        // Two prices change here: the in-memory one and the saved one, each multiplied by 1000.
        //保存新的价格
        GoldNum newPrice = new GoldNum(PlayerPrefs.GetString("GoldAllProfitsPrice" + gold_AllProfitsIndex, gold_AllProfitsPrice[gold_AllProfitsIndex].GoldCountText3)) * 1000f;
        // Because the in-memory list is multiplied too, the fallback keeps pace with the saved
        // price within one run. A new DataGoods starts again from the configured value, while the
        // saved price persists.
        gold_AllProfitsPrice[gold_AllProfitsIndex] *= 1000f;
        PlayerPrefs.SetString("GoldAllProfitsPrice" + gold_AllProfitsIndex, newPrice.GoldCountText3);
    }

    public GoldNum GetAddGold_AllProfitsPrice(int gold_AllProfitsIndex)
    {
        // Returns the saved price if there is one. Before any AddGold_AllProfitsPrice call for
        // this index, it returns the configured price, passed through GoldCountText3 and back.
        return new GoldNum(PlayerPrefs.GetString("GoldAllProfitsPrice" + gold_AllProfitsIndex, gold_AllProfitsPrice[gold_AllProfitsIndex].GoldCountText3));
    }
}
