/*
 * Stores sound and music volume as integers in PlayerPrefs, each defaulting to 1, and clears its
 * single change delegate after every scene load.
 */
using System;
using UnityEngine;
using System.Xml;

public class DataVolume
{
    public Action<string> OnChangeVolume;
    public DataVolume()
    {
        #region 读取Xml void Default()
        // 读取FixedData Xml
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset xmlTextAsset = (TextAsset)Resources.Load("Data/FixedData");
        xmlDoc.LoadXml(xmlTextAsset.text);
        XmlNode rotNode = xmlDoc.SelectSingleNode("FixedData");
        #endregion

        #region 场景加载完成时 清理监听 void Default()
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnChangeVolume = null;
        };
        #endregion
    }

    /// <summary>
    /// 获取音效音量
    /// </summary>
    internal int GetSoundVolume()
    {
        return PlayerPrefs.GetInt("SoundVolume", 1);
    }
    /// <summary>
    /// 设置音效音量
    /// </summary>
    internal void SetSoundVolume(int value)
    {
        // Stores the sound value without raising OnChangeVolume.
        PlayerPrefs.SetInt("SoundVolume", value);
    }

    /// <summary>
    /// 获取音乐音量
    /// </summary>
    internal int GetMusicVolume()
    {
        return PlayerPrefs.GetInt("MusicVolume", 1);
    }
    /// <summary>
    /// 设置音乐音量
    /// </summary>
    internal void SetMusicVolume(int value)
    {
        PlayerPrefs.SetInt("MusicVolume", value);
        // Only the music setter notifies, and it always passes the text "1" whatever value was
        // stored.
        if (OnChangeVolume != null)
        {
            OnChangeVolume(1+"");
        }
    }
}
