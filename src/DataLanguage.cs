/*
 * Keeps the chosen language as an enum name in PlayerPrefs under "Language", turns it into a small
 * integer index, and raises OnLanguageChange when it is set. The constructor hooks the scene
 * manager's OnLoadSceneEnd so that every language listener is dropped after each scene load.
 * Subscribers must therefore register again once a new scene has loaded.
 */
using System;
using System.Xml;
using UnityEngine;

public class DataLanguage
{
    #region 语言设置: string GetSystemLanguage() void SetSystemLanguage(SystemLanguage language) 
    /// 获取系统语言 默认为 SystemLanguage.English 英文
    public string GetSystemLanguage()
    {
        // The stored value is the enum name, such as "Chinese"; when the key is absent, the name
        // "English" is returned.
        string localLanguage = PlayerPrefs.GetString("Language", SystemLanguage.English.ToString());
        return localLanguage;
    }

    /// 设置系统语言
    public void SetSystemLanguage(SystemLanguage language)
    {
        PlayerPrefs.SetString("Language", language.ToString());
        if (OnLanguageChange != null)
        {
            OnLanguageChange();
        }
    }
    #endregion

    #region 获取当前语言的程序集枚举值: int GetLanguageIndex()
    /// 获取当前语言的程序集枚举值 
    public int GetLanguageIndex()
    {
        int result = 0;
        // Enum.Parse turns the stored name back into SystemLanguage; a stored string that is not a
        // member name throws ArgumentException here instead of reaching the default branch.
        switch (((SystemLanguage)Enum.Parse(typeof(SystemLanguage), GetSystemLanguage())))
        {
            case SystemLanguage.English:
                result = 0;
                break;
            // All three Chinese variants share index 1, so storing ChineseTraditional yields 1,
            // just as ChineseSimplified does.
            case SystemLanguage.Chinese:
                result = 1;
                break;
            case SystemLanguage.ChineseSimplified:
                result = 1;
                break;
            case SystemLanguage.ChineseTraditional:
                result = 1;
                break;
            case SystemLanguage.Arabic:
                result = 2;
                break;
            case SystemLanguage.German:
                result = 3;
                break;
            case SystemLanguage.Spanish:
                result = 4;
                break;
            case SystemLanguage.French:
                result = 5;
                break;
            case SystemLanguage.Japanese:
                result = 6;
                break;
            case SystemLanguage.Korean:
                result = 7;
                break;
            case SystemLanguage.Portuguese:
                result = 8;
                break;
            case SystemLanguage.Russian:
                result = 9;
                break;
            // Any language not listed, such as Italian, maps to 0, the same index as English.
            default:
                result = 0;
                break;
        }
        return result;
    }
    #endregion

    #region 监听 void Default()
    public Action OnLanguageChange; // 语言改变监听

    public DataLanguage()
    {

        #region 读取多语言Xml void Default()
        // 读取多语言Xml
        TextAsset xmlTextAsset = (TextAsset)Resources.Load("Data/FixedData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xmlTextAsset.text);
        XmlNode rotNode = xmlDoc.SelectSingleNode("FixedData");
        #endregion

        #region 场景加载完成时 清理监听 void Default()
        // Runs after every scene load and empties the delegate, so listeners added in one scene
        // never fire in the next.
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnLanguageChange = null;
        };
        #endregion
    }
    #endregion
}
