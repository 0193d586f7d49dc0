/*
 * Holds crop economics: fixed per-crop figures read once from the FixedData XML resource, and all
 * changing state (levels, counts, multipliers, timers, unlocks) kept in PlayerPrefs under keys
 * built from the crop name. GetProduce and GetTimeInterval combine the fixed base values with the
 * stored multipliers, and GetAddCountPrice prices the next crop unit from a per-farm geometric
 * curve. Setters fire events so the UI can react; on each scene load OnLevelChange and
 * onChangeCropsCount are cleared, while OnChangeCropCount and OnChageAutomatesState keep their
 * listeners. Timers store a year, day of year, hour, minute and second and turn them back into
 * seconds through ManagerTime.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DataCrop
{
	public Action OnLevelChange;

	public Action<string> onChangeCropsCount;

	public Action<CropType, string> OnChangeCropCount;

	public Action<string> OnChageAutomatesState;

	/// <summary>
	/// Length of every price curve, so it is also the ceiling that ChangeCount clamps a farm's crop
	/// count to.
	/// </summary>
	public int maxCropCount = 1400;

	private List<int> cropQuality = new List<int>();

	private List<int> cropField = new List<int>();

	private List<GoldNum> produce = new List<GoldNum>();

	private List<float> produceInterval = new List<float>();

	private List<GoldNum> addCountPrice = new List<GoldNum>();

	/// <summary>
	/// One price curve per farm, so farmIndex and fieldIndex must be 0 to 8.
	/// </summary>
	private GoldNum[][] addCountPriceFieldAdd = new GoldNum[9][];

	/// <summary>
	/// Pieces per unlock level, indexed by crop level 0 to 5.
	/// </summary>
	public int[] pieceCount = new int[]
	{
		4,
		4,
		9,
		9,
		16,
		16
	};

	public DataCrop()
	{
		for (int i = 0; i < this.addCountPriceFieldAdd.GetLength(0); i++)
		{
			GoldNum[] curve = new GoldNum[this.maxCropCount];
			curve[0] = new GoldNum("1");
			// Farm i grows by 1.1 + 0.1i per unit: farm 0 gives 1, 1.1, 1.21 and so on, while farm
			// 8 grows by 1.9.
			float growth = 1.1f + i * 0.1f;
			for (int j = 1; j < curve.Length; j++)
			{
				curve[j] = curve[j - 1] * growth;
			}
			this.addCountPriceFieldAdd[i] = curve;
		}
		XmlDocument xmlDocument = new XmlDocument();
		TextAsset textAsset = (TextAsset)Resources.Load("Data/FixedData");
		xmlDocument.LoadXml(textAsset.text);
		XmlNode cropData = xmlDocument.SelectSingleNode("FixedData").SelectSingleNode("CropData");
		// Each CropType name must exist as a child of CropData; the lists are filled in enum
		// order, so list index equals (int)cropType.
		for (int k = 0; k < ManagerData.cropCount; k++)
		{
			XmlNode cropNode = cropData.SelectSingleNode(((CropType)k).ToString());
			this.cropQuality.Add(int.Parse(cropNode.SelectSingleNode("Quality").InnerText));
			this.cropField.Add(int.Parse(cropNode.SelectSingleNode("Field").InnerText));
			this.produce.Add(new GoldNum(cropNode.SelectSingleNode("Produce").InnerText));
			this.produceInterval.Add(float.Parse(cropNode.SelectSingleNode("ProduceInterval").InnerText));
			this.addCountPrice.Add(new GoldNum(cropNode.SelectSingleNode("AddCountPrice").InnerText));
		}
		// Clearing these two events after a scene load drops handlers that were left by the
		// previous scene's objects.
		ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += delegate()
		{
			this.OnLevelChange = null;
		};
		ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += delegate()
		{
			this.onChangeCropsCount = null;
		};
	}

	public int GetQuality(CropType cropType)
	{
		return this.cropQuality[(int)cropType];
	}

	public int GetField(CropType cropType)
	{
		return this.cropField[(int)cropType];
	}

	public int GetLevel(CropType cropType)
	{
		return PlayerPrefs.GetInt("CorpLevel" + cropType.ToString(), 0);
	}

	public void SetLevel(CropType cropType, int level)
	{
		PlayerPrefs.SetInt("CorpLevel" + cropType.ToString(), level);
		if (this.OnLevelChange != null)
		{
			this.OnLevelChange();
		}
	}

	public int GetCount(int farmIndex, CropType cropType)
	{
		return PlayerPrefs.GetInt("CorpCount" + cropType.ToString() + farmIndex);
	}

	public void SetCount(int farmIndex, CropType cropType, int count)
	{
		PlayerPrefs.SetInt("CorpCount" + cropType.ToString() + farmIndex, count);
	}

	public void ChangeCount(int farmIndex, CropType cropType, int count)
	{
		// Adds count to the stored total and clamps at the curve length of 1400; for example, 1395
		// + 10 stores 1400.
		if (this.GetCount(farmIndex, cropType) + count <= this.addCountPriceFieldAdd[farmIndex].Length)
		{
			PlayerPrefs.SetInt("CorpCount" + cropType.ToString() + farmIndex, this.GetCount(farmIndex, cropType) + count);
		}
		else
		{
			PlayerPrefs.SetInt("CorpCount" + cropType.ToString() + farmIndex, this.addCountPriceFieldAdd[farmIndex].Length);
		}
		// Both events receive the requested change, not the stored total.
		if (this.onChangeCropsCount != null)
		{
			this.onChangeCropsCount(count.ToString());
		}
		if (this.OnChangeCropCount != null)
		{
			this.OnChangeCropCount(cropType, count.ToString());
		}
	}

	/// <summary>
	/// index is the 1-based unit number, so index - 1 picks the curve step; index 0 or above 1400
	/// throws.
	/// </summary>
	public GoldNum GetAddCountPrice(CropType cropType, int fieldIndex, int index)
	{
		// A curve value at the top unit can't be multiplied any further, so it is returned as it is.
		if (this.addCountPriceFieldAdd[fieldIndex][index - 1].goldUnit == (int)GoldUnit.ZZ)
		{
			return this.addCountPriceFieldAdd[fieldIndex][index - 1];
		}
		// Price = curve step x cut-off x crop base price; for example, farm 0, index 3, cut-off
		// 0.8 and base 10 give 1.21 x 0.8 x 10 = 9.68 before the value is rebuilt from its
		// GoldCountText4 text.
		GoldNum c = this.addCountPriceFieldAdd[fieldIndex][index - 1] * this.GetAddCountPriceCutOff(cropType);
		GoldNum a = this.addCountPrice[(int)cropType] * c;
		return new GoldNum(a.GoldCountText4);
	}

	public float GetAddCountPriceCutOff(CropType cropType)
	{
		return PlayerPrefs.GetFloat("AddCropCountPriceReduce" + cropType.ToString(), 1f);
	}

	/// <summary>
	/// Takes an int, so it stores only whole factors such as the 1 that ResetData writes.
	/// </summary>
	public void SetAddCountPriceCutOff(CropType cropType, int value)
	{
		PlayerPrefs.SetFloat("AddCropCountPriceReduce" + cropType.ToString(), value);
	}

	public void ChangeAddCountPriceCutOff(CropType cropType, float value)
	{
		// Each call compounds a percentage discount: value 20 on 1 gives 0.8, and a second call
		// gives 0.64.
		PlayerPrefs.SetFloat("AddCropCountPriceReduce" + cropType.ToString(), this.GetAddCountPriceCutOff(cropType) * (1f - value / 100f));
	}

	public int GetPieceCount(CropType cropType, bool isLevel0 = false)
	{
		if (isLevel0)
		{
			return this.pieceCount[0];
		}
		// Indexes pieceCount by the stored level, which SetCorpUnlock raises no higher than 5.
		return this.pieceCount[this.GetLevel(cropType)];
	}

	public bool GetUnlock(CropType cropType, int index, int level)
	{
		return PlayerPrefs.GetInt("CorpLock" + cropType.ToString() + "Level" + level + "Index" + index) == 1;
	}

	public void SetCorpUnlock(CropType cropType, int index, int level, bool unlock)
	{
		PlayerPrefs.SetInt("CorpLock" + cropType.ToString() + "Level" + level + "Index" + index, (!unlock) ? 0 : 1);
		if (unlock)
		{
			bool allUnlocked = true;
			// Counts pieces at the crop's stored level rather than at the level argument; when all
			// are unlocked and level is below 5, SetLevel raises the level and fires
			// OnLevelChange.
			for (int i = 0; i < this.GetPieceCount(cropType, false); i++)
			{
				if (!this.GetUnlock(cropType, i, level))
				{
					allUnlocked = false;
				}
			}
			if (allUnlocked && level < 5)
			{
				this.SetLevel(cropType, level + 1);
			}
		}
	}

	public GoldNum GetProduce(CropType cropType)
	{
		// Multiplier = (global + crop profits + video term of 1 or 2 + sun) x diamond factor; a
		// zero result falls back to 1.
		GoldNum a = new GoldNum((this.GetAllProfits() + this.GetProfits(cropType) + this.GetVideoProfit() + (float)this.GetSunProfit()) * this.GetAllProfitsByDiamond());
		a = ((!(a == new GoldNum("0"))) ? a : new GoldNum("1"));
		// For example, multiplier 1, 5 crops, no seed bonus and base produce 10 give 10 x 5 x 1 =
		// 50.
		a *= (float)this.GetCount(FarmController.farmIndex, cropType);
		GoldNum c = new GoldNum("1");
		// The seed bonus is seed count x seed power as a percentage; the total is scaled by 1 plus
		// that bonus.
		GoldNum a2 = ManagerBase<ManagerData>.Instance.dataSeed.GetSeedCount() * ManagerBase<ManagerData>.Instance.dataSeed.GetSeedPower() / 100f;
		c += a2;
		a *= c;
		return this.produce[(int)cropType] * a;
	}

	public GoldNum GetHaveProduced(CropType cropType)
	{
		return new GoldNum(PlayerPrefs.GetString("CropHaveProduced" + cropType.ToString(), "0"));
	}

	public void SetHaveProduced(CropType cropType, GoldNum vlaue)
	{
		PlayerPrefs.SetString("CropHaveProduced" + cropType.ToString(), vlaue.GoldCountText);
	}

	public void AddHaveProduced(CropType cropType, GoldNum goldNum)
	{
		PlayerPrefs.SetString("CropHaveProduced" + cropType.ToString(), (this.GetHaveProduced(cropType) + goldNum).GoldCountText);
	}

	public void ReduceHaveProduced(CropType cropType, GoldNum goldNum)
	{
		PlayerPrefs.SetString("CropHaveProduced" + cropType.ToString(), (this.GetHaveProduced(cropType) - goldNum).GoldCountText);
	}

	public float GetAllProfits()
	{
		return PlayerPrefs.GetFloat("AllCorpProduceMultiple");
	}

	public void SetAllProfits(float value)
	{
		PlayerPrefs.SetFloat("AllCorpProduceMultiple", value);
	}

	public void ChangeAllProfits(float value)
	{
		PlayerPrefs.SetFloat("AllCorpProduceMultiple", this.GetAllProfits() + value);
	}

	public float GetProfits(CropType cropType)
	{
		return PlayerPrefs.GetFloat("CorpProduceMultiple" + cropType.ToString());
	}

	public void SetProfits(CropType cropType, float value)
	{
		PlayerPrefs.SetFloat("CorpProduceMultiple" + cropType.ToString(), value);
	}

	public void ChangeProfits(CropType cropType, float value)
	{
		PlayerPrefs.SetFloat("CorpProduceMultiple" + cropType.ToString(), this.GetProfits(cropType) + value);
	}

	public float GetAllProfitsByDiamond()
	{
		return PlayerPrefs.GetFloat("AllCorpProduceMultipleByDiamond", 1f);
	}

	public void ChangeAllProfitsByDiamond(float value)
	{
		// The default of 1 is treated as 0 on the first increase, so adding 2 to an untouched
		// value stores 2, not 3; later increases add normally.
		PlayerPrefs.SetFloat("AllCorpProduceMultipleByDiamond", ((this.GetAllProfitsByDiamond() != 1f) ? this.GetAllProfitsByDiamond() : 0f) + value);
	}

	public void ReduceAllProfitsByDiamond(float value)
	{
		// Reducing by the current value or more ends at exactly 1, so 2 minus 2 stores 1, while 5
		// minus 2 stores 3.
		PlayerPrefs.SetFloat("AllCorpProduceMultipleByDiamond", ((this.GetAllProfitsByDiamond() <= value) ? (value + 1f) : this.GetAllProfitsByDiamond()) - value);
	}

	public float GetVideoProfit()
	{
		// Doubles the video term while the saved video end time is still ahead.
		return (float)((this.GetVideoProfitTime() <= 0) ? 1 : 2);
	}

	/// <summary>
	/// Positive while the end time is ahead; for example, after SetVideoProfitTime(600) at 10:00:30
	/// the saved second is 630, so at 10:05:00 with a zero day term the result is -5 x 60 + 630 =
	/// 330.
	/// </summary>
	public int GetVideoProfitTime()
	{
		// Seconds remaining built from day-of-year, hour, minute and second fields; the day counts
		// from its saved year.
		return ManagerBase<ManagerTime>.Instance.DaysTo(PlayerPrefs.GetInt("VideoProfitTimeYear", ManagerBase<ManagerTime>.Instance.dateTime.Year), PlayerPrefs.GetInt("VideoProfitTimeDay")) * 24 * 3600 + (PlayerPrefs.GetInt("VideoProfitTimeHour") - ManagerBase<ManagerTime>.Instance.dateTime.Hour) * 3600 + (PlayerPrefs.GetInt("VideoProfitTimeMinute") - ManagerBase<ManagerTime>.Instance.dateTime.Minute) * 60 + (PlayerPrefs.GetInt("VideoProfitTimeSecond") - ManagerBase<ManagerTime>.Instance.dateTime.Second);
	}

	public void SetVideoProfitTime(int second)
	{
		PlayerPrefs.SetInt("VideoProfitTimeYear", ManagerBase<ManagerTime>.Instance.dateTime.Year);
		PlayerPrefs.SetInt("VideoProfitTimeDay", ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear);
		PlayerPrefs.SetInt("VideoProfitTimeHour", ManagerBase<ManagerTime>.Instance.dateTime.Hour);
		PlayerPrefs.SetInt("VideoProfitTimeMinute", ManagerBase<ManagerTime>.Instance.dateTime.Minute);
		// Only the second field carries the offset, so it may exceed 59; the getter sums the
		// fields, so the overflow still counts.
		PlayerPrefs.SetInt("VideoProfitTimeSecond", ManagerBase<ManagerTime>.Instance.dateTime.Second + second);
	}

	public int GetSunProfit()
	{
		return PlayerPrefs.GetInt("SunProfit");
	}

	public void SetSunProfit(int value)
	{
		PlayerPrefs.SetInt("SunProfit", value);
	}

	public float GetTimeInterval(CropType cropType)
	{
		float reduce = this.GetTimeIntervalReduce(cropType) * this.GetAllTimeIntervalReduce();
		reduce = ((reduce != 0f) ? reduce : 1f);
		// For example, interval 50 with reductions of 0.8 and 1 gives 50 x 0.8 x 0.1 = 4; a zero
		// product is treated as no reduction.
		return this.produceInterval[(int)cropType] * reduce * 0.1f;
	}

	public float GetAllTimeIntervalReduce()
	{
		return PlayerPrefs.GetFloat("AllCorpProduceTimeReduce", 1f);
	}

	public void SetAllTimeIntervalReduce(float value)
	{
		PlayerPrefs.SetFloat("AllCorpProduceTimeReduce", value);
	}

	public void ChangeAllTimeIntervalReduce(float value)
	{
		PlayerPrefs.SetFloat("AllCorpProduceTimeReduce", this.GetAllTimeIntervalReduce() * (1f - value / 100f));
	}

	public float GetTimeIntervalReduce(CropType cropType)
	{
		return PlayerPrefs.GetFloat("CorpProduceTimeReduce" + cropType.ToString(), 1f);
	}

	public void SetTimeIntervalReduce(CropType cropType, float value)
	{
		PlayerPrefs.SetFloat("CorpProduceTimeReduce" + cropType.ToString(), value);
	}

	public void ChangeTimeIntervalReduce(CropType cropType, float value)
	{
		PlayerPrefs.SetFloat("CorpProduceTimeReduce" + cropType.ToString(), this.GetTimeIntervalReduce(cropType) * (1f - value / 100f));
	}

	public float GetCurrentTime(CropType cropType)
	{
		return PlayerPrefs.GetFloat("ProduceCurrentTime" + cropType.ToString());
	}

	public void SetCurrentTime(CropType cropType, float time)
	{
		PlayerPrefs.SetFloat("ProduceCurrentTime" + cropType.ToString(), time);
	}

	public bool GetAutomatesProduction(CropType cropType)
	{
		return PlayerPrefs.GetInt("AutomatesProduction" + cropType.ToString()) == 1;
	}

	public void SetAutomatesProduction(CropType cropType, bool value)
	{
		PlayerPrefs.SetInt("AutomatesProduction" + cropType.ToString(), (!value) ? 0 : 1);
		if (this.OnChageAutomatesState != null)
		{
			this.OnChageAutomatesState(cropType.ToString());
		}
	}

	/// <summary>
	/// Uses the same field arithmetic as GetVideoProfitTime, over the harvest keys.
	/// </summary>
	public int GetHarvestTime()
	{
		return ManagerBase<ManagerTime>.Instance.DaysTo(PlayerPrefs.GetInt("VideoHarvsetTimeYear", ManagerBase<ManagerTime>.Instance.dateTime.Year), PlayerPrefs.GetInt("VideoHarvsetTimeDay")) * 24 * 3600 + (PlayerPrefs.GetInt("VideoHarvsetTimeHour") - ManagerBase<ManagerTime>.Instance.dateTime.Hour) * 3600 + (PlayerPrefs.GetInt("VideoHarvsetTimeMinute") - ManagerBase<ManagerTime>.Instance.dateTime.Minute) * 60 + (PlayerPrefs.GetInt("VideoHarvsetTimeSecond") - ManagerBase<ManagerTime>.Instance.dateTime.Second);
	}

	public void SetHarvestTime(int second)
	{
		PlayerPrefs.SetInt("VideoHarvsetTimeYear", ManagerBase<ManagerTime>.Instance.dateTime.Year);
		PlayerPrefs.SetInt("VideoHarvsetTimeDay", ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear);
		PlayerPrefs.SetInt("VideoHarvsetTimeHour", ManagerBase<ManagerTime>.Instance.dateTime.Hour);
		PlayerPrefs.SetInt("VideoHarvsetTimeMinute", ManagerBase<ManagerTime>.Instance.dateTime.Minute);
		PlayerPrefs.SetInt("VideoHarvsetTimeSecond", ManagerBase<ManagerTime>.Instance.dateTime.Second + second);
	}

	public int GetCropOfflineTime(CropType cropType)
	{
		// Elapsed seconds since SetCropOfflineTime; the signs are the reverse of the video timers,
		// and negative results are clamped to 0.
		int seconds = -ManagerBase<ManagerTime>.Instance.DaysTo(PlayerPrefs.GetInt("CropOfflineTimeYear" + cropType, ManagerBase<ManagerTime>.Instance.dateTime.Year), PlayerPrefs.GetInt("CropOfflineTimeDay" + cropType)) * 24 * 60 * 60 + (ManagerBase<ManagerTime>.Instance.dateTime.Hour - PlayerPrefs.GetInt("CropOfflineTimeHour" + cropType)) * 60 * 60 + (ManagerBase<ManagerTime>.Instance.dateTime.Minute - PlayerPrefs.GetInt("CropOfflineTimeMinute" + cropType)) * 60 + (ManagerBase<ManagerTime>.Instance.dateTime.Second - PlayerPrefs.GetInt("CropOfflineTimeSecond" + cropType));
		return (seconds <= 0) ? 0 : seconds;
	}

	public void SetCropOfflineTime(CropType cropType)
	{
		PlayerPrefs.SetInt("CropOfflineTimeYear" + cropType, ManagerBase<ManagerTime>.Instance.dateTime.Year);
		PlayerPrefs.SetInt("CropOfflineTimeDay" + cropType, ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear);
		PlayerPrefs.SetInt("CropOfflineTimeHour" + cropType, ManagerBase<ManagerTime>.Instance.dateTime.Hour);
		PlayerPrefs.SetInt("CropOfflineTimeMinute" + cropType, ManagerBase<ManagerTime>.Instance.dateTime.Minute);
		PlayerPrefs.SetInt("CropOfflineTimeSecond" + cropType, ManagerBase<ManagerTime>.Instance.dateTime.Second);
	}

	public int GetUnlockCropCount()
	{
		int count = 0;
		// A crop counts as unlocked if it has reached level 1, or if all four level-0 pieces are
		// unlocked.
		for (int i = 0; i < ManagerData.cropCount; i++)
		{
			if (this.GetLevel((CropType)i) > 0)
			{
				count++;
			}
			else
			{
				bool allUnlocked = true;
				for (int j = 0; j < this.GetPieceCount((CropType)i, true); j++)
				{
					if (!this.GetUnlock((CropType)i, j, 0))
					{
						allUnlocked = false;
						break;
					}
				}
				if (allUnlocked)
				{
					count++;
				}
			}
		}
		return count;
	}

	public void ResetData()
	{
		this.SetAllProfits(0f);
		this.SetVideoProfitTime(0);
		this.SetAllTimeIntervalReduce(1f);
		// Restarts the harvest timer one day (86400 seconds) ahead.
		this.SetHarvestTime(86400);
		ManagerBase<ManagerData>.Instance.dataGold.SetGoldCount(new GoldNum("0"));
		ManagerBase<ManagerData>.Instance.dataInfo.SetAllGoldCount(new GoldNum("0"));
		// Resets only the crops in FarmController.harvestCrop, and their counts only on the
		// current farm; SetAutomatesProduction fires OnChageAutomatesState for each one.
		for (int i = 0; i < FarmController.Instance.harvestCrop.Count; i++)
		{
			CropType cropType = FarmController.Instance.harvestCrop[i];
			this.SetCount(FarmController.farmIndex, cropType, 0);
			this.SetAddCountPriceCutOff(cropType, 1);
			this.SetHaveProduced(cropType, new GoldNum("0"));
			this.SetProfits(cropType, 0f);
			this.SetTimeIntervalReduce(cropType, 1f);
			this.SetCurrentTime(cropType, 0f);
			this.SetAutomatesProduction(cropType, false);
			this.SetCropOfflineTime(cropType);
			// Clears goods indices 0 to 12 both globally and per crop; the global reset repeats
			// for every crop.
			for (int j = 0; j < 13; j++)
			{
				GoodsType goodsType = (GoodsType)j;
				ManagerBase<ManagerData>.Instance.dataGoods.SetGoodsIndex(goodsType, 0);
				ManagerBase<ManagerData>.Instance.dataGoods.SetGoodsIndex(goodsType, cropType, 0);
			}
		}
	}
}
