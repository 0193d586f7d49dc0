/*
 * Shows the crop's icon at native size, then activates only the text whose GameObject name matches
 * the crop type's name and fills it with the localized template and the tip's value; every other
 * text is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
 

public class TipAddCropCount : TipBase {

    public Image iconImage;
    public Sprite[] iconSprite;

    override public void ShowTip() {
        iconImage.sprite = iconSprite[(int)cropType];
        iconImage.SetNativeSize();
        for(int i = 0;i < tipText.Length;i++) {
            tipText[i].gameObject.SetActive(tipText[i].name == cropType.ToString());
            if (tipText[i].name == cropType.ToString()) {
                int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
                tipText[i].text = string.Format(tipText[i].GetComponent<Language>().languageText[languageIndex],value);
            }
        }
    }
}
