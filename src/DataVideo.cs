/*
 * Counts watched videos per SystemNotify.VideoType in PlayerPrefs, keyed by "VideoCount" followed
 * by the enum member's name, and raises two delegates on each change. Both delegates are cleared
 * after every scene load.
 */
using System;
using UnityEngine;
using System.Xml;

public class DataVideo
{
    public Action<SystemNotify.VideoType, string> OnChangeVideo;
    public Action<string> OnAddVideo;
    public DataVideo()
    {
        #region 读取视频Xml void Default()
        // 读取FixedData Xml
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset xmlTextAsset = (TextAsset)Resources.Load("Data/FixedData");
        xmlDoc.LoadXml(xmlTextAsset.text);
        XmlNode rotNode = xmlDoc.SelectSingleNode("FixedData");
        #endregion

        #region 场景加载完成时 清理监听 void Default()
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnChangeVideo = null;
        };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnAddVideo = null;
        };
        #endregion
    }

    #region 视频数量:   void ChangeVideo()    int GetVideo()
    /// <summary>
    /// 改变视频数量
    /// </summary>
    public void ChangeVideo(SystemNotify.VideoType videoType, int value = 1)
    {
        // Adds value (1 by default) to the stored count, which starts at 0. Both listeners get the
        // delta as text, not the new total; for example, two default calls leave 2 stored but each
        // passes "1".
        PlayerPrefs.SetInt("VideoCount" + videoType, PlayerPrefs.GetInt("VideoCount" + videoType) + value);
        Debug.Log("changeVideo");
        if (OnChangeVideo != null)
        {
            OnChangeVideo(videoType, value.ToString());
        }
        if (OnAddVideo != null)
        {
            OnAddVideo(value.ToString());
        }
    }

    /// <summary>
    /// 获取视频数量
    /// </summary>
    public int GetVideo(SystemNotify.VideoType videoType)
    {
        // The key joins "VideoCount" with the member name, so each VideoType keeps its own count.
        return PlayerPrefs.GetInt("VideoCount" + videoType, 0);
    }
    #endregion
}
