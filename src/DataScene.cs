/*
 * Loads per-scene prices from the SceneData section of the Data/FixedData XML and keeps scene
 * unlock flags in PlayerPrefs. Each Price element is a comma pair: its first part becomes the gold
 * price and its second part the seed price, at the same index in both arrays.
 */
using System;
using UnityEngine;
using System.Xml;

public class DataScene
{
    public GoldNum[] priceGold;
    public GoldNum[] priceSeed;
    public DataScene()
    {
        #region 读取场景Xml void Default()
        // 读取场景价格Xml
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset xmlTextAsset = (TextAsset)Resources.Load("Data/FixedData");
        xmlDoc.LoadXml(xmlTextAsset.text);
        XmlNode rotNode = xmlDoc.SelectSingleNode("FixedData").SelectSingleNode("SceneData");
        XmlNodeList assetNodeLiat = rotNode.SelectNodes("Price");
        priceGold = new GoldNum[assetNodeLiat.Count];
        priceSeed = new GoldNum[assetNodeLiat.Count];
        for (int i = 0; i < assetNodeLiat.Count; i++)
        {
            // Each Price must have at least two comma-separated parts, or reading index 1 throws
            // IndexOutOfRangeException.
            priceGold[i] = new GoldNum(assetNodeLiat[i].InnerText.Split(new char[] { ',' })[0]);
            priceSeed[i] = new GoldNum(assetNodeLiat[i].InnerText.Split(new char[] { ',' })[1]);
        }
        #endregion
    }
    /// <summary>
    /// 获取场景解锁状态
    /// </summary> 
    public bool GetSceneUnlock(int index)
    {
        // Scenes never set read 0 and so count as locked.
        bool state = PlayerPrefs.GetInt("SceneUnlock" + index) == 1;
        return state;
    }
    /// <summary> 
    /// 设置场景解锁状态
    /// </summary> 
    public void SetSceneUnlock(int index, bool unlock)
    {
        PlayerPrefs.SetInt("SceneUnlock" + index, unlock ? 1 : 0);
    }
}
