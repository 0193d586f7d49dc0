/*
 * Stores the diamond count as a PlayerPrefs int and notifies listeners on each change:
 * OnDiamondGold on both add and reduce, OnAddDiamond with the amount added, and OnReduceDiamond
 * with "1" whatever was removed. Only OnDiamondGold is cleared on scene load.
 */
using System;
using System.Xml;
using UnityEngine;

public class DataDiamond
{
	internal Action OnDiamondGold;

	internal Action<string> OnAddDiamond;

	internal Action<string> OnReduceDiamond;

	public DataDiamond()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("Data/FixedData");
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(textAsset.text);
		XmlNode xmlNode = xmlDocument.SelectSingleNode("FixedData");
		ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += delegate()
		{
			this.OnDiamondGold = null;
		};
	}

	internal int GetDiamondCount()
	{
		return PlayerPrefs.GetInt("DiamondCount");
	}

	internal void AddDiamondCount(int value)
	{
		PlayerPrefs.SetInt("DiamondCount", this.GetDiamondCount() + value);
		if (this.OnDiamondGold != null)
		{
			this.OnDiamondGold();
		}
		if (this.OnAddDiamond != null)
		{
			this.OnAddDiamond(value.ToString());
		}
	}

	internal void ReduceDiamondCount(int value)
	{
		PlayerPrefs.SetInt("DiamondCount", this.GetDiamondCount() - value);
		if (this.OnDiamondGold != null)
		{
			this.OnDiamondGold();
		}
		if (this.OnReduceDiamond != null)
		{
			this.OnReduceDiamond("1");
		}
	}
}
