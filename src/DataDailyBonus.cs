/*
 * Loads the daily reward list from the FixedData XML and tracks in PlayerPrefs which reward day
 * the player is on and which days were claimed. GetBonusDay must be called to roll the state
 * forward: a new year or month restarts at day 0 with all claims cleared, and a new day advances
 * by one only if the current day was claimed.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DataDailyBonus
{
	public Action OnDayBonusCollect;

	public List<string> bonusValueList = new List<string>();

	public List<DailyBonusType> bonusTypeList = new List<DailyBonusType>();

	public DataDailyBonus()
	{
		XmlDocument xmlDocument = new XmlDocument();
		TextAsset textAsset = (TextAsset)Resources.Load("Data/FixedData");
		xmlDocument.LoadXml(textAsset.text);
		XmlNode bonusDataNode = xmlDocument.SelectSingleNode("FixedData").SelectSingleNode("DailyBonusData");
		XmlNodeList dayNodes = bonusDataNode.SelectNodes("Day");
		for (int i = 0; i < dayNodes.Count; i++)
		{
			this.bonusValueList.Add(dayNodes[i].SelectSingleNode("BonusValue").InnerText);
			// BonusType text must match a DailyBonusType name exactly or Enum.Parse throws; both
			// lists share the same index.
			this.bonusTypeList.Add((DailyBonusType)Enum.Parse(typeof(DailyBonusType), dayNodes[i].SelectSingleNode("BonusType").InnerText));
		}
		ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += delegate()
		{
			this.OnDayBonusCollect = null;
		};
	}

	public int GetBonusDay()
	{
		if (PlayerPrefs.GetInt("DailyBonusYear") != ManagerBase<ManagerTime>.Instance.dateTime.Year)
		{
			PlayerPrefs.SetInt("DailyBonusDay", 0);
			PlayerPrefs.SetInt("DataTimeDay", ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear);
			PlayerPrefs.SetInt("DailyBonusMonth", ManagerBase<ManagerTime>.Instance.dateTime.Month);
			PlayerPrefs.SetInt("DailyBonusYear", ManagerBase<ManagerTime>.Instance.dateTime.Year);
			for (int i = 0; i < this.bonusTypeList.Count; i++)
			{
				this.SetDayBonus(i, false);
			}
		}
		// After a year change this check already passes, since the year branch stored the month
		// too.
		if (PlayerPrefs.GetInt("DailyBonusMonth") != ManagerBase<ManagerTime>.Instance.dateTime.Month)
		{
			PlayerPrefs.SetInt("DailyBonusDay", 0);
			PlayerPrefs.SetInt("DataTimeDay", ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear);
			PlayerPrefs.SetInt("DailyBonusMonth", ManagerBase<ManagerTime>.Instance.dateTime.Month);
			for (int j = 0; j < this.bonusTypeList.Count; j++)
			{
				this.SetDayBonus(j, false);
			}
		}
		if (PlayerPrefs.GetInt("DataTimeDay") != ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear)
		{
			PlayerPrefs.SetInt("DataTimeDay", ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear);
			// An unclaimed day is kept, so missed days do not skip rewards.
			if (this.GetDayBonus(PlayerPrefs.GetInt("DailyBonusDay")))
			{
				this.ChangeBonusDay(1);
			}
		}
		return PlayerPrefs.GetInt("DailyBonusDay");
	}

	public void ChangeBonusDay(int value)
	{
		PlayerPrefs.SetInt("DailyBonusDay", PlayerPrefs.GetInt("DailyBonusDay") + value);
		// Clamps to the last entry; with 7 days, advancing from day 6 stays at day 6.
		if (PlayerPrefs.GetInt("DailyBonusDay") >= this.bonusTypeList.Count)
		{
			PlayerPrefs.SetInt("DailyBonusDay", this.bonusTypeList.Count - 1);
		}
	}

	public bool GetDayBonus(int day)
	{
		return PlayerPrefs.GetInt("GetDayBonus" + day) == 1;
	}

	public void SetDayBonus(int day, bool getBonus)
	{
		// Every call fires OnDayBonusCollect, including each reset made by GetBonusDay.
		PlayerPrefs.SetInt("GetDayBonus" + day, (!getBonus) ? 0 : 1);
		if (this.OnDayBonusCollect != null)
		{
			this.OnDayBonusCollect();
		}
	}
}
