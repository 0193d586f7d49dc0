/*
 * Writes the current language's template, with the tip's value inserted, into the first text.
 */
using UnityEngine;

public class TipMoveClock : TipBase {

	override public void ShowTip(){
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        tipText[0].text = string.Format(tipText[0].GetComponent<Language>().languageText[languageIndex],value);
    }
}
