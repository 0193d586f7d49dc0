/*
 * Keeps lifetime player statistics in PlayerPrefs: harvest taps, play time, accumulated gold,
 * seeds, diamonds and shoe boxes. Each one has a getter plus a setter or adder that reads, changes
 * and writes back the saved value. Gold uses a unit and value key pair, while seeds are stored as
 * a single GoldNum text.
 */
using System;
using UnityEngine;

public class DataInfo
{
    // taps事件
    public Action OnTapsChange;


    public DataInfo()
    {
        
    }

    #region 玩家收获次数

    /// <summary>
    /// 设置玩家收获次数
    /// </summary>
    /// <param name="count"></param>
    public void SetTaps(int count)
    {

        PlayerPrefs.SetInt("PlayerTaps", count);
    }

    /// <summary>
    /// 获取玩家收获次数
    /// </summary>
    /// <returns></returns>
    public int GetTaps()
    {
        return PlayerPrefs.GetInt("PlayerTaps",0);
    }

    /// <summary>
    /// 增加一次玩家收获次数
    /// </summary>
    public void AddTaps()
    {
        // A missing key reads 0, so the first call stores 1.
        int count = GetTaps()+1;
        PlayerPrefs.SetInt("PlayerTaps", count);
    }

    #endregion

    #region 玩家游玩时间

    /// <summary>
    /// 获取玩家游戏时间
    /// </summary>
    /// <returns></returns>
    public int GetPlayerTimeCurrent()
    {
        // Divides the stored total by 3600 and truncates, e.g. 7199 gives 1 and 7200 gives 2; the
        // adder and setter keep the unrounded total.
        return (int)(PlayerPrefs.GetFloat("PlayerGameTime", 0)/60/60);
    }

    /// <summary>
    /// 设置玩家游戏时间
    /// </summary>
    /// <param name="time"></param>
    public void SetPlayerTimeCurrent(float time)
    {
        PlayerPrefs.SetFloat("PlayerGameTime", time);
    }

    /// <summary>
    /// 增加玩家游戏时间
    /// </summary>
    /// <param name="time"></param>
    public void AddPlayerTimeCurrent(float time)
    {
        // A missing key reads 0, so the first call stores time itself.
        var addTime = PlayerPrefs.GetFloat("PlayerGameTime") + time;
        PlayerPrefs.SetFloat("PlayerGameTime",addTime);
    }
    #endregion

    #region 玩家当前累计金币

    /// <summary>
    /// 获取玩家当前累计金币
    /// </summary>
    /// <returns></returns>
    internal GoldNum GetAllGoldCount()
    {
        //领悟这鬼玩意——青蛙 等于 数量 后面的一串数字
        var goldCount = new GoldNum(PlayerPrefs.GetFloat("AllGoldCountValue")
                              + ((GoldUnit)PlayerPrefs.GetInt("AllGoldCountUnit")).ToString());
        return goldCount;
    }

    internal void SetAllGoldCount(GoldNum goldNum)
    {
        PlayerPrefs.SetInt("AllGoldCountUnit", goldNum.goldUnit);
        PlayerPrefs.SetFloat("AllGoldCountValue", goldNum.goldValue);
    }

    internal void AddAllGoldCount(GoldNum goldNum)
    {
        // Uses the same unit and value key pair as DataGold's gold count, but under AllGoldCount
        // keys, so this total is saved separately from the spendable gold.
        var goldCount = GetAllGoldCount() + goldNum;
        PlayerPrefs.SetInt("AllGoldCountUnit", goldCount.goldUnit);
        PlayerPrefs.SetFloat("AllGoldCountValue", goldCount.goldValue);
    }

    #endregion

    #region 玩家当前累计种子
    public GoldNum GetAllSeedCount()
    {
        // Seeds are saved as a single GoldNum text with "0" as the default, unlike gold's two
        // keys.
        return new GoldNum(PlayerPrefs.GetString("AllSeedCount", "0"));
    }

    public void AddAllSeedCount(GoldNum goldNum)
    {
        PlayerPrefs.SetString("AllSeedCount", (GetAllSeedCount() + goldNum).GoldCountText);
    }

    public void SetAllSeedCount(GoldNum goldNum)
    {
        PlayerPrefs.SetString("AllSeedCount", goldNum.GoldCountText);
    }
    #endregion

    #region 玩家当前累计蛋糕
    /// <summary>
    /// 获取玩家当前累计蛋糕
    /// </summary>
    /// <returns></returns>
    internal int GetAllDiamondCount()
    {
        return PlayerPrefs.GetInt("AllDiamondCount",0);
    }
    internal void AddAllDiamondCount(int value)
    {
        PlayerPrefs.SetInt("AllDiamondCount", GetAllDiamondCount()+value);
    }

    #endregion

    #region 玩家当前累计鞋盒子
    /// <summary>
    /// 获取玩家当前累计鞋盒子
    /// </summary>
    /// <returns></returns>
    internal int GetAllShoeBox()
    {
        return PlayerPrefs.GetInt("AllShoeBoxCount", 0);
    }
    internal void AddAllShoeBox(int value)
    {
        // Reads through ManagerData's dataInfo rather than this instance; GetAllShoeBox reads only
        // PlayerPrefs, so the sum is the same either way.
        PlayerPrefs.SetInt("AllShoeBoxCount", ManagerBase<ManagerData>.Instance.dataInfo.GetAllShoeBox() + value);
    }

    #endregion

}
