/*
 * Shop item that spends gold to raise every crop's profits by its value. The button uses sprite 1
 * when gold covers the price. A purchase advances the item's index, rebuilds the parent slot and
 * shows a gold upgrade tip.
 */
using UnityEngine.UI;

public class GoldAllProfits : GoodsBase
{
    public override void ShowPrice()
    {
        priceText.text = price.GoldCountText;
        buttonImage.sprite = buttonSprite[ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price ? 1 : 0];
    }
    public override void ShowText()
    {
        int languageIndex = ManagerBase<ManagerData>.Instance.dataLanguage.GetLanguageIndex();
        goodsText[0].text = string.Format(goodsText[0].GetComponent<Language>().languageText[languageIndex], value);
    }
    public override void ButtonBuy()
    {
        base.ButtonBuy();
        if (ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price)
        {
            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
            ManagerBase<ManagerData>.Instance.dataGold.ReduceGoldCount(price);
            // The same value is applied to every crop, not to the item's cropType.
            ManagerBase<ManagerData>.Instance.dataCrop.ChangeAllProfits(value);
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeGoodsIndex(GoodsType.GoldAllProfits, 1);
            GetComponentInParent<SlotBase>().Init();
            FarmController.Instance.uITip.AddTip(TipType.Upgrade, CropType.Crop1, UpgradeTips.Gold.ToString());
        }
    }
}
