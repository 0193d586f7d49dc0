/*
 * Fills the first text using the current language's template and the value passed to Init.
 */
using UnityEngine;

public class TipAddSeedBonus2X : TipBase {



    override public void ShowTip() {
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        tipText[0].text = string.Format(tipText[0].GetComponent<Language>().languageText[languageIndex],value);
    }
}
