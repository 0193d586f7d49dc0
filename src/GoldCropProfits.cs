/*
 * Per-crop shop item that spends gold to raise one crop's profits by its value. ShowText enables
 * only the text named after cropType and fills it with the value in the current language. A
 * purchase advances the index for that crop, rebuilds the parent slot and shows a gold upgrade
 * tip.
 */
using UnityEngine.UI;

public class GoldCropProfits : GoodsBase
{
    public override void ShowPrice()
    {
        priceText.text = price.GoldCountText;
        buttonImage.sprite = buttonSprite[ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price ? 1 : 0];
    }
    public override void ShowText()
    {
        base.ButtonBuy();
        for (int i = 0; i < goodsText.Length; i++)
        {
            goodsText[i].gameObject.SetActive(goodsText[i].name == cropType.ToString());
            // Only the matching text is formatted; the others are just hidden.
            if (goodsText[i].name == cropType.ToString())
            {
                int languageIndex = ManagerBase<ManagerData>.Instance.dataLanguage.GetLanguageIndex();
                goodsText[i].text = string.Format(goodsText[i].GetComponent<Language>().languageText[languageIndex], value);
            }
        }
    }

    public override void ButtonBuy()
    {
        if (ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price)
        {
            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
            ManagerBase<ManagerData>.Instance.dataGold.ReduceGoldCount(price);
            // Unlike GoldAllProfits, only the profits of this item's cropType change.
            ManagerBase<ManagerData>.Instance.dataCrop.ChangeProfits(cropType, value);
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeGoodsIndex(GoodsType.GoldCropProfits, cropType, 1);
            GetComponentInParent<SlotBase>().Init();
            FarmController.Instance.uITip.AddTip(TipType.Upgrade, CropType.Crop1, UpgradeTips.Gold.ToString());
        }
    }
}
