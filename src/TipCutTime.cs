/*
 * Shows the crop-type icon at native size, shrunk to 80% scale, and fills the first text with the
 * localized template and the tip's value.
 */
using UnityEngine;
using UnityEngine.UI;

 

public class TipCutTime : TipBase {

    public Image iconImage;
    public Sprite[] iconSprite;

    override public void ShowTip() {
        iconImage.sprite = iconSprite[(int)cropType];
        iconImage.SetNativeSize();
        iconImage.transform.localScale = Vector3.one * .8f;
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        tipText[0].text = string.Format(tipText[0].GetComponent<Language>().languageText[languageIndex],value);
    }
}
