/*
 * Loads guide texts and types from every Guid element under FixedData into two parallel lists, and
 * stores guide progress as a single PlayerPrefs integer. OnChangeGuid is cleared at the end of
 * every scene load and raised after each progress change.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DataGuid
{
    public Action OnChangeGuid;


    //引导步骤 <<<>>>
    public static int GuidTask = 11;

    //引导文字 <<<>>>
    public List<string> guidsValueList = new List<string>();

    //引导步骤 <<<>>>
    public List<string> guidsTypeList = new List<string>();

    public DataGuid()
    {
        var textAss = (TextAsset)Resources.Load("Data/FixedData");
        var xml = new XmlDocument();
        xml.LoadXml(textAss.text);
        var fixedData = xml.SelectSingleNode("FixedData");

        //黑色来袭——去场景事件
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnChangeGuid = null;
        };

        //读取引导数据来源
        var xmlNodeList = fixedData.SelectNodes("Guid");
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            // Entry i of both lists comes from the same Guid element, which must contain both
            // GuidValue and GuidType.
            guidsValueList.Add(xmlNodeList[i].SelectSingleNode("GuidValue").InnerText);
            guidsTypeList.Add(xmlNodeList[i].SelectSingleNode("GuidType").InnerText);
        }
    }

    internal int GetGuidTaskCount()
    {
        return PlayerPrefs.GetInt("GuidTaskCount",0);
    }

    internal void ChangeGuidTask(int count)
    {
        // Stores count as given, replacing the old value rather than adding to it.
        PlayerPrefs.SetInt("GuidTaskCount", count);
        OnChangeGuid?.Invoke();
    }
}
