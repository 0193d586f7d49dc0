/*
 * Reads field configuration from the FixedData XML resource once, at construction, and keeps
 * per-field state in PlayerPrefs under keys built from the field index. The constructor fills
 * unlockPrice from the comma-separated UnlockPrice text and fills canPlantList from CanPlantList.
 * The getters and setters then read or write the FieldUnlock and FieldCropType entries.
 * SetFieldUnlock is the only member here that raises events, and it does so after the value is
 * saved, so listeners read the new state.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Random = System.Random;

public class DataField
{

    /// <summary>
    /// Holds one GoldNum per comma-separated entry of UnlockPrice, in file order, so the array
    /// length equals the number of entries.
    /// </summary>
    public GoldNum[] unlockPrice;

    // 花圃数量改变事件
    public Action OnChangeFieldCount;

    // 解锁花圃事件
    public Action<string> OnUnlockedFieldCount;

    public DataField()
    {
        var textAss = (TextAsset)Resources.Load ("Data/FixedData");
        var xml = new XmlDocument ();
        xml.LoadXml (textAss.text);
        var fixedData = xml.SelectSingleNode ("FixedData");
        var fieldData = fixedData.SelectSingleNode ("FieldData");
        XmlNode unlockPriceNode = fieldData.SelectSingleNode ("UnlockPrice");
        string[] unlockPriceStr = unlockPriceNode.InnerText.Split (',');
        unlockPrice = new GoldNum[unlockPriceStr.Length];
        for (int i = 0; i < unlockPrice.Length; i++)
        {
	        unlockPrice [i] = new GoldNum (unlockPriceStr [i]);
        }
        
        // Each Map holds one Field element per field, and each Field holds a comma-separated list
        // of CropType names, giving canPlantList[map][field][crop].
        var canPlantListSelectNodes = fieldData.SelectSingleNode ("CanPlantList").SelectNodes("Map");
        for (int i = 0; i < canPlantListSelectNodes.Count; i++)
        {
	        List<List<CropType>> mapFieldCrops = new List<List<CropType>>();
	        XmlNodeList fieldNodes = canPlantListSelectNodes[i].SelectNodes("Field");
	        for (int j = 0; j < fieldNodes.Count; j++)
	        {
		        List<CropType> fieldCrops = new List<CropType>();
		        // Each name must match a CropType member as Enum.Parse expects, otherwise
		        // construction throws.
		        for (int k = 0; k < fieldNodes[j].InnerText.Split(',').Length; k++)
		        {
			        fieldCrops.Add((CropType)Enum.Parse(typeof(CropType), fieldNodes[j].InnerText.Split(',')[k]));
		        }
		        mapFieldCrops.Add(fieldCrops);
	        }
	        canPlantList.Add(mapFieldCrops);
        }
    }

    public List<List<CropType>> canPlantList1 = new List<List<CropType>>();
    public List<List<List<CropType>>> canPlantList = new List<List<List<CropType>>>();


    #region 花圃解锁情况

		/// <summary>
		/// 获取["index"]花圃解锁["unlock"]
		/// </summary>
		/// <param name="index">花圃index从0开始</param>
    public bool GetFieldUnlock(int index)
    {
        // A field with no saved entry reads 0 and so counts as locked.
        return PlayerPrefs.GetInt("FieldUnlock" + index) == 1;
    }

    /// <summary>
    /// 解锁["index"]花圃
    /// </summary>
    /// <param name="index">花圃index从0开始</param>
    /// <param name="unlock">bool</param>
    public void SetFieldUnlock(int index, bool unlock)
    {
        PlayerPrefs.SetInt("FieldUnlock" + index, unlock ? 1 : 0);

        // Both events fire on every call, also when unlock is false. OnUnlockedFieldCount receives
        // the index as text, e.g. 3 becomes "3".
        OnChangeFieldCount?.Invoke();
        OnUnlockedFieldCount?.Invoke(index + "");
    }

    #endregion

    #region 植物种植的种类

    /// <summary>
    /// 获取["index"]花圃种植目前["cropType"]作物
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public CropType GetFieldCropType(int index)
    {
        // Enum.Parse throws unless a CropType name was saved for this index, so SetFieldCropType
        // must have run for it first.
        return (CropType)Enum.Parse (typeof(CropType),(PlayerPrefs.GetString ("FieldCropType" + index)));
    }

    public void SetFieldCropType(int index, CropType cropType)
    {
        PlayerPrefs.SetString("FieldCropType" + index, cropType.ToString());
    }

    #endregion
}
