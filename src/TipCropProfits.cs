/*
 * Shows the crop-type icon at native size and writes the localized template with the tip's value
 * into the first text.
 */
using UnityEngine;
using UnityEngine.UI;

 

public class TipCropProfits : TipBase {

    public Image iconImage;
    public Sprite[] iconSprite;

    override public void ShowTip() {
        iconImage.sprite = iconSprite[(int)cropType];
        iconImage.SetNativeSize();
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        tipText[0].text = string.Format(tipText[0].GetComponent<Language>().languageText[languageIndex],value);
    }
}
