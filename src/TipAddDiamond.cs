/*
 * Writes the current language's template into its first text, with the tip's value as {0}.
 */
using UnityEngine;

 

public class TipAddDiamond : TipBase {
     

    override public void ShowTip() {
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        tipText[0].text = string.Format(tipText[0].GetComponent<Language>().languageText[languageIndex],value);
    }
}
