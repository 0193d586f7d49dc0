/*
 * Writes the tip's value into the current language's template and shows it in the first text.
 */
using UnityEngine;

public class TipAllCutTime : TipBase {

    override public void ShowTip() {
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        tipText[0].text = string.Format(tipText[0].GetComponent<Language>().languageText[languageIndex],value);
    }
}
