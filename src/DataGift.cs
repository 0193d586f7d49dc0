/*
 * Loads gift types and amounts from FixedData into two string lists. It also keeps, in
 * PlayerPrefs, a one-hour cooldown and an opened flag per PanelType, plus one running total of
 * claimed gifts. SetGiftWaitTime stores the current date and time as separate fields, with 3600
 * added to the seconds. GetGiftWaitTime subtracts the current time field by field to get the
 * seconds left. OnChangeGiftWaitTime is cleared at the end of every scene load, so its subscribers
 * must register again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DataGift
{
    // 物体冷却时间
    public Action OnChangeGiftWaitTime;

    /// <summary>
    /// Entry i of giftsValueList comes from GiftsCount and entry i of giftsTypeList comes from
    /// GiftsType; both are kept as raw text.
    /// </summary>
    public List<string>  giftsValueList = new List<string>();
    public List<string>  giftsTypeList = new List<string>();
    public DataGift()
    {
        var textAss = (TextAsset)Resources.Load("Data/FixedData");
        var xml = new XmlDocument();
        xml.LoadXml(textAss.text);
        var fixedData = xml.SelectSingleNode("FixedData");
        var giftData = fixedData.SelectSingleNode("GiftData");

        //获取类型
        XmlNode giftsTypeNode = giftData.SelectSingleNode("GiftsType");
        string[] giftsTypeStr = giftsTypeNode.InnerText.Split(',');
        for (int i = 0, c = giftsTypeStr.Length; i < c; i++)
        {
            giftsTypeList.Add(giftsTypeStr[i]);
        }

        //获取数值
        XmlNode giftsCountNode = giftData.SelectSingleNode("GiftsCount");
        string[] giftsCountStr = giftsCountNode.InnerText.Split(',');
        for (int i = 0, c = giftsCountStr.Length; i < c; i++)
        {
            giftsValueList.Add(giftsCountStr[i]);
        }

        //黑色来袭——去场景事件
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            // Setting the delegate to null drops every handler at once, including those added by
            // objects of the previous scene.
            OnChangeGiftWaitTime = null;
        };
    }


    /// <summary>
    /// 获取PanelType冷却时间
    /// </summary>
    /// <param name="panel">物体PanelType</param>
    /// <returns>物体冷却时间</returns>
    internal int GetGiftWaitTime(PanelType panel)
    {
        //状态与倒计时推算到这里来了
        int dayCount = ManagerBase<ManagerTime>.Instance.DaysTo(PlayerPrefs.GetInt("GiftWaitYear" + panel, ManagerBase<ManagerTime>.Instance.dateTime.Year),
                              PlayerPrefs.GetInt("GiftWaitDay" + panel, ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear)) * 24 * 3600;
        // Each saved field falls back to the current clock value when it is missing, so with no
        // deadline saved the hour, minute and second terms all come to zero.
        int hourCount = (PlayerPrefs.GetInt("GiftWaitHour" + panel,
                              ManagerBase<ManagerTime>.Instance.dateTime.Hour)
                          - ManagerBase<ManagerTime>.Instance.dateTime.Hour) * 3600;
        int minuteCount = (PlayerPrefs.GetInt("GiftWaitMinute" + panel,
                                ManagerBase<ManagerTime>.Instance.dateTime.Minute)
                            - ManagerBase<ManagerTime>.Instance.dateTime.Minute) * 60;
        int secondCount = (PlayerPrefs.GetInt("GiftWaitSecond" + panel,
                                ManagerBase<ManagerTime>.Instance.dateTime.Second)
                            - ManagerBase<ManagerTime>.Instance.dateTime.Second) * 1;

        // The fields can differ in sign and still give the right total, e.g. a deadline of
        // 10:00:3620 checked at 10:59:20 gives (0-59)*60 + (3620-20) = 60 seconds. The day term
        // counts from the saved year, so a wait set before New Year ends on time.
        return dayCount + hourCount + minuteCount + secondCount;
    }

    /// <summary>
    /// 设置PanelType冷却时间
    /// </summary>
    /// <param name="panel">物体PanelType</param>
    internal void SetGiftWaitTime(PanelType panel)
    {
        PlayerPrefs.SetInt("GiftWaitYear" + panel, ManagerBase<ManagerTime>.Instance.dateTime.Year);
        PlayerPrefs.SetInt("GiftWaitDay" + panel, ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear);
        PlayerPrefs.SetInt("GiftWaitHour" + panel, ManagerBase<ManagerTime>.Instance.dateTime.Hour);
        PlayerPrefs.SetInt("GiftWaitMinute" + panel, ManagerBase<ManagerTime>.Instance.dateTime.Minute);
        // Only the seconds field carries the hour of cooldown, so it can exceed 59. Set at
        // 14:30:15, it stores 3615. Read back straight away, the hour, minute and second terms
        // give 0 + 0 + 3600. At 15:40:15 the same day they give -3600 - 600 + 3600 = -600, so the
        // value goes negative once the wait is over.
        PlayerPrefs.SetInt("GiftWaitSecond" + panel, ManagerBase<ManagerTime>.Instance.dateTime.Second + 3600);
        // The event fires after all five keys are written, so listeners see the new deadline.
        OnChangeGiftWaitTime?.Invoke();
    }

    /// <summary>
    /// 获取PanelType是否已经开启
    /// </summary>
    /// <param name="panel"></param>
    /// <returns></returns>
    public bool GetGift(PanelType panel)
    {
        return PlayerPrefs.GetInt("GiftIsInit" + panel) == 1;
    }

    /// <summary>
    /// 设置PanelType是否开启
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="isInit"></param>
    public void SetGift(PanelType panel, bool isInit)
    {
        PlayerPrefs.SetInt("GiftIsInit" + panel, isInit ? 1 : 0);
    }

    /// <summary>
    /// 获取玩家一共领取的礼物数量
    /// </summary>
    /// <returns></returns>
    public int GetAllGiftCount()
    {
        return PlayerPrefs.GetInt("AllGetGiftCount",0);
    }

    /// <summary>
    /// 添加一次玩家领取礼物的数量
    /// </summary>
    public void AddGetAllGiftCount()
    {
        // The count is read, then written back plus one; a missing key starts it at 0, so the
        // first call stores 1.
        PlayerPrefs.SetInt("AllGetGiftCount", GetAllGiftCount()+1);
    }
}
