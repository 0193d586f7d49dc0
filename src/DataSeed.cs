/*
 * Keeps seed-related progress in PlayerPrefs: the seed count as GoldNum text, a float seed power,
 * a harvest counter, and a purchase base amount with its multiplier. Add and reduce methods read
 * the current value, combine it with GoldNum arithmetic, write the text form back, and then raise
 * the matching delegates. The constructor hooks OnLoadSceneEnd to clear four of the delegates
 * after each scene load. OnReduceSeed is not among them and keeps its subscribers across scenes.
 */
using System;
using System.Xml;
using UnityEngine;

public class DataSeed
{
    internal Action OnSeedGold;
    internal Action<string> OnReduceSeed;
    internal Action<string> OnChangeSeed;
    public Action<string> OnChangeHarvest;
    public Action OnChangeHavestSeedCountMutiple;
    public DataSeed()
    {
        #region 读取Xml void Default()
        // 读取FixedData Xml
        TextAsset xmlTextAsset = (TextAsset)Resources.Load("Data/FixedData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlTextAsset.text);
        XmlNode rotNode = xmlDoc.SelectSingleNode("FixedData");
        #endregion

        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnSeedGold = null;
        };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnChangeSeed = null;
        };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnChangeHarvest = null;
        };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnChangeHavestSeedCountMutiple = null;
        };
    }
    /// <summary>
    ///获取灵物的数量
    /// </summary>
    internal GoldNum GetSeedCount()
    {
        // The count is stored as GoldNum text and parsed again on every read; an unset key reads
        // as "0".
        GoldNum goldCount = new GoldNum(PlayerPrefs.GetString("SeedCount", "0"));
        return goldCount;
    }
    /// <summary>
    /// 添加灵物的数量
    /// </summary>
    internal void AddSeedCount(GoldNum goldNum)
    {
        GoldNum goldCount = GetSeedCount() + goldNum;
        PlayerPrefs.SetString("SeedCount", goldCount.GoldCountText);
        if (OnSeedGold != null)
            OnSeedGold();
        if (OnChangeSeed != null)
            OnChangeSeed(goldNum.GoldCountText );
    }
    /// <summary>
    /// 减少灵物的数量
    /// </summary>
    internal void ReduceSeedCount(GoldNum goldNum)
    {
        PlayerPrefs.SetString("SeedCount", (GetSeedCount() - goldNum).GoldCountText);
        if (OnSeedGold != null)
            OnSeedGold();
        // OnReduceSeed is always passed "1", whatever amount was removed.
        if (OnReduceSeed != null)
            OnReduceSeed("1");
        
    }
    /// <summary>
    ///获取灵物的力量
    /// </summary>
    public float GetSeedPower()
    {
        // Seed power starts at 2 when nothing is saved; ChangeSeedPower adds to it, while
        // SetSeedPower replaces it.
        float seedPower = PlayerPrefs.GetFloat("SeedPower", 2);
        return seedPower;
    }
    /// <summary>
    /// 改变灵物的力量
    /// </summary>
    public void ChangeSeedPower(float  value)
    {
        PlayerPrefs.SetFloat("SeedPower", GetSeedPower()+ value);
    }
    /// <summary> 
    /// 设置灵物的力量
    /// </summary> 
    public void SetSeedPower(float value)
    {
        PlayerPrefs.SetFloat("SeedPower", value);
    }

    //----------------------------------------------------------

    /// <summary>
    ///获取收获的次数
    /// </summary>
    public int GetHarvestCount()
    {
        int harvestCount = PlayerPrefs.GetInt("HarvestCount",0);
        return harvestCount;
    }
    /// <summary>
    /// 改变收获的次数
    /// </summary>
    public void ChangeHarvestCount(int  value)
    {
        PlayerPrefs.SetInt("HarvestCount", GetHarvestCount() + value);
        if (OnChangeHarvest != null)
        {
            // The delta is passed to listeners, not the new total.
            OnChangeHarvest(value.ToString());
            Debug.Log(value+ "OnChangeHarvest"); }
        else
        {
            Debug.Log("OnChangeHarvest is null");
        }

    }
    /// <summary>
    ///获取采购灵物的数量
    /// </summary>
    public GoldNum GetHarvestSeedCount()
    {
        GoldNum harvestSeedCount = new GoldNum(PlayerPrefs.GetString("HarvestSeedCount","29M"));
        // Divides the player's gold by the saved base and keeps the integer text of the quotient.
        // When gold is below the base, base divided by itself is used instead of a fraction.
        // Example: with gold three times the base, the ratio is 3, and a multiplier of 2 then
        // gives 6.
        string ratioText = (ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() < harvestSeedCount ? harvestSeedCount / harvestSeedCount : ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() / harvestSeedCount).GoldIntCountText;

        return new GoldNum(ratioText) * GetHarvestSeedCountMultiple();
    }
    public void AddHarvestSeedCount()
    {
        GoldNum harvestSeedCount = new GoldNum(PlayerPrefs.GetString("HarvestSeedCount", "29M"));
        // Raises the saved base by a factor of 1.39 and stores it as the product's goldValue
        // followed by its goldUnit cast to GoldUnit.
        PlayerPrefs.SetString("HarvestSeedCount", (harvestSeedCount * 1.39f).goldValue.ToString() + (GoldUnit)(harvestSeedCount * 1.39f).goldUnit);
    }
    /// <summary>
    ///获取采购灵物的倍数
    /// </summary>
    public int GetHarvestSeedCountMultiple()
    {
        // The multiplier defaults to 1; ChangeHavestSeedCountMutiple replaces it with the given
        // value instead of adding to it.
        int harvestSeedCountMultiple = PlayerPrefs.GetInt("HarvestSeedCountMultiple",1);
        return harvestSeedCountMultiple;
    }
    public void ChangeHavestSeedCountMutiple(int value)
    {
        PlayerPrefs.SetInt("HarvestSeedCountMultiple", value);
        if (OnChangeHavestSeedCountMutiple != null)
        {
            OnChangeHavestSeedCountMutiple();
        }
    }
}
