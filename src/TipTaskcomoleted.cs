/*
 * Fills the first text from the localized template for the current language and the tip's value.
 */
using UnityEngine;
 

public class TipTaskcomoleted : TipBase {

   override public void ShowTip() {
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        tipText[0].text = string.Format(tipText[0].GetComponent<Language>().languageText[languageIndex],value);
    }
}
