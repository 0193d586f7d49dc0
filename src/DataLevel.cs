/*
 * Tracks player level and progress in PlayerPrefs: "LevelCountUnit" holds the level,
 * "LevelCurrent" a running total of progress, and "LevelInterval" plus n the amount needed to pass
 * level n. AddLevelCurrent adds to the total. GetCurrent subtracts the intervals of completed
 * levels to get progress within the current level, and when that reaches the current interval the
 * level rises by one. Level listeners are cleared after every scene load.
 */
using System;
using System.Xml;
using UnityEngine;

public class DataLevel
{
    /// 改变等级时 的监听
    internal Action OnChangeLevel;
    internal Action OnAddLevel;
    public DataLevel()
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
            OnChangeLevel = null;
        };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnAddLevel = null;
        };
    }

    #region 等级:    int GetLevel()   void SetLevel(int level)
    /// <summary> 
    ///  获取等级
    /// </summary>
    internal int GetLevel()
    {
        // The level starts at 1 when nothing is saved.
        int sceneLevel = PlayerPrefs.GetInt("LevelCountUnit", 1);
        return sceneLevel;
    }

    /// <summary> 
    ///  设置等级
    /// </summary>
    internal void SetLevel(int level)
    {
        PlayerPrefs.SetInt("LevelCountUnit", level);
        if (OnChangeLevel != null)
            OnChangeLevel();
    }
    /// <summary> 
    ///  增加等级
    /// </summary>
    internal void AddLevel(int level)
    {
        // Adds onto the saved level, then fires both OnChangeLevel and OnAddLevel, whereas
        // SetLevel fires only OnChangeLevel.
        int sceneLevel = GetLevel() + level;
        PlayerPrefs.SetInt("LevelCountUnit", sceneLevel);
        if (OnChangeLevel != null)
            OnChangeLevel();
        if (OnAddLevel != null)
            OnAddLevel();
    }
    #endregion

    #region 当前物质:     void SetLevelCurrent()  void AddLevelCurrent()
    /// <summary> 
    /// 设置当前物质
    /// </summary> 
    internal void SetLevelCurrent(int levelCurrent)
    {
        PlayerPrefs.SetInt("LevelCurrent", levelCurrent);
        if (OnChangeLevel != null)
            OnChangeLevel();
    }

    internal void AddLevelCurrent(int value = 10)
    {
        // LevelCurrent is a lifetime total and is not reset on level-up; the amount within the
        // level is derived by GetCurrent.
        PlayerPrefs.SetInt("LevelCurrent", GetLevelCurrent() + value);

        // At most one level is gained per call. Example: level 1 with interval 50 and a total of
        // 45; adding 10 gives 55, which is at least 50, so the level becomes 2. On a level-up
        // OnChangeLevel fires twice, once inside AddLevel and once below.
        if (GetCurrent() >= GetLevelInterval(GetLevel()))
        {
            AddLevel(1);
        }

        if (OnChangeLevel != null)
            OnChangeLevel();
    }


    /// <summary> 
    /// 获取当前物质
    /// </summary> 
    public int GetCurrent()
    {
        int levelCurrent = PlayerPrefs.GetInt("LevelCurrent", 0);
        // Subtracts the intervals of levels 1 to level-1 from the total. Example: at level 3 with
        // intervals 50 and 55 and a total of 120, the result is 120-55-50=15. At level 1 the loop
        // does not run.
        for (int i = ManagerBase<ManagerData>.Instance.dataLevel.GetLevel() - 1; i > 0; i--)
        {
            levelCurrent -= ManagerBase<ManagerData>.Instance.dataLevel.GetLevelInterval(i);
        }
        return levelCurrent;
    }

    internal int GetLevelCurrent()
    {
        int levelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        return levelCurrent;
    }
    /// <summary> 
    /// 获取当前等级的间隔物质数量
    /// </summary> 
    internal int GetLevelInterval(int level)
    {
        // A zero or unset interval is filled in as the previous level's stored value plus 10%
        // truncated, so 50 gives 55 and 55 gives 60. The previous value is read straight from
        // PlayerPrefs, so it must already be stored.
        if (PlayerPrefs.GetInt("LevelInterval" + level) == 0)
        {
            SetLevelInterval(level, (int)(PlayerPrefs.GetInt("LevelInterval" + (level - 1)) * 0.1f) + PlayerPrefs.GetInt("LevelInterval" + (level - 1)));
        }
        return PlayerPrefs.GetInt("LevelInterval" + level);
    }
    /// <summary> 
    /// 设置当前等级的间隔物质数量
    /// </summary> 
    internal void SetLevelInterval(int level, int count)
    {
        PlayerPrefs.SetInt("LevelInterval" + level, count);
    }
    internal void SetLevel1Internal()
    {
        // Seeds the base of the interval chain: 50 for level 1 and also 50 for level 0.
        PlayerPrefs.SetInt("LevelInterval" + 1, 50);
        PlayerPrefs.SetInt("LevelInterval" + 0, 50);
    }
    #endregion
}
