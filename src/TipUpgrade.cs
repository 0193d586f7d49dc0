/*
 * Parses the value as an UpgradeTips name and shows only the text whose index equals that enum's
 * integer value.
 */
using UnityEngine;

public class TipUpgrade : TipBase {

    override public void ShowTip() {
        base.ShowTip();
        UpgradeTips upgradeTips = (UpgradeTips)System.Enum.Parse(typeof(UpgradeTips),value);
        for (int i = 0; i < tipText.Length; i++) {
            tipText[i].gameObject.SetActive(i == (int)upgradeTips);
        }
    }
}
