/*
 * Sets the sibling Text to the entry for the stored language and sets it again whenever the
 * language changes. The two arrays are index-aligned, and languageText must be at least as long as
 * language or the lookup loop throws.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
[RequireComponent(typeof(Text))]
public class Language : MonoBehaviour {
    public string[] languageText = new string[0];
    public SystemLanguage[] language = new SystemLanguage[] { SystemLanguage.English, SystemLanguage.Chinese };

    private void Start()
    {
        SetLanguage();
        ManagerData.Instance.dataLanguage.OnLanguageChange += SetLanguage;
    }

    private void SetLanguage()
    {
        // The dictionary is rebuilt on every call. Two equal entries in language make Add throw.
        Dictionary<string, string> textByLanguage = new Dictionary<string, string>();
        for (int i = 0; i < language.Length; i++)
        {
            textByLanguage.Add(language[i].ToString(), languageText[i]);
        }
        // A missing or empty entry leaves the text as it was.
        if (textByLanguage.ContainsKey(ManagerData.Instance.dataLanguage.GetSystemLanguage()) && textByLanguage[ManagerData.Instance.dataLanguage.GetSystemLanguage()] != string.Empty)
        {
            GetComponent<Text>().text = textByLanguage[ManagerData.Instance.dataLanguage.GetSystemLanguage()];
        }
    }
}
