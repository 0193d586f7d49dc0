/*
 * Fills the first text with the template for the current language index and the tip's value.
 */
using UnityEngine;

public class TipChangeLanguage : TipBase {
     

   override public void ShowTip() {
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        tipText[0].text = string.Format(tipText[0].GetComponent<Language>().languageText[languageIndex], value);
    }
}
