/*
 * Keeps the player's gold in PlayerPrefs as a GoldUnit index plus a float value, and changes it
 * through GoldNum arithmetic. AddGoldCount and ReduceGoldCount save the new total first, then
 * raise OnChangeGold and a text event carrying the amount changed. OnChangeGold and OnCollectGold
 * are cleared at the end of every scene load.
 */
using System;
using System.Xml;
using UnityEngine;

public class DataGold
{
    internal Action OnChangeGold;

    // 从作物上收获事件
    internal Action<string> OnCollectGold;
    // 花金币事件
    internal Action<string> OnReduceGold;

    public DataGold()
    {
        var textAss = (TextAsset)Resources.Load("Data/FixedData");
        var xml = new XmlDocument();
        xml.LoadXml(textAss.text);
        var fixedData = xml.SelectSingleNode("FixedData");

        //黑色来袭——去场景事件
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () => { OnChangeGold = null; };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () => { OnCollectGold = null; };
    }

    #region 玩家青蛙数量
    /// <summary>
    /// 青蛙数量 >>> 玩家手中
    /// </summary>
    /// <returns></returns>
    internal GoldNum GetGoldCount()
    {
        //领悟这鬼玩意——青蛙 等于 数量 后面的一串数字
        var goldCount = new GoldNum( PlayerPrefs.GetFloat("GoldCountValue")
                              + ((GoldUnit)PlayerPrefs.GetInt("GoldCountUnit")).ToString());
        return goldCount;
    }

    /// <summary>
    /// 青蛙数量 == 玩家手中
    /// </summary>
    /// <param name="goldNum"></param>
    internal void SetGoldCount(GoldNum goldNum)
    {
        // The unit and value keys are always written as a pair. GetGoldCount rebuilds the amount
        // by appending the GoldUnit name to the stored float and passing that text to the GoldNum
        // constructor.
        PlayerPrefs.SetInt("GoldCountUnit", goldNum.goldUnit);
        PlayerPrefs.SetFloat("GoldCountValue", goldNum.goldValue);
    }

    /// <summary>
    /// 青蛙数量 通过收获获得金币
    /// </summary>
    /// <param name="goldNum"></param>
    internal void AddGoldCount(GoldNum goldNum)
    {
        var goldCount = GetGoldCount() + goldNum;
        PlayerPrefs.SetInt("GoldCountUnit", goldCount.goldUnit);
        PlayerPrefs.SetFloat("GoldCountValue", goldCount.goldValue);

        OnChangeGold?.Invoke();
        // Collecting reports the added amount in GoldCountText4 format, while ReduceGoldCount
        // reports its amount with GoldCountText.
        OnCollectGold?.Invoke(goldNum.GoldCountText4);
    }

    /// <summary>
    /// 青蛙数量 购买物品拥有金币
    /// </summary>
    /// <param name="goldNum"></param>
    internal void ReduceGoldCount(GoldNum goldNum)
    {
        var goldCount = GetGoldCount() - goldNum;
        PlayerPrefs.SetInt("GoldCountUnit", goldCount.goldUnit);
        PlayerPrefs.SetFloat("GoldCountValue", goldCount.goldValue);

        OnChangeGold?.Invoke();
        OnReduceGold?.Invoke(goldNum.GoldCountText);
    }

    #endregion
}
