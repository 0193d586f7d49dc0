/*
 * Shop item that spends gold to raise seed power by its value. The button uses sprite 1 when gold
 * covers the price and sprite 0 otherwise. The purchase advances the item's index, rebuilds the
 * parent slot and shows an upgrade tip.
 */
using UnityEngine.UI;

public class GoldAddSeedPower : GoodsBase
{
    public override void ShowPrice()
    {
        base.ShowPrice();
        priceText.text = price.GoldCountText;
        buttonImage.sprite = buttonSprite[ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price ? 1 : 0];
    }
    public override void ShowText()
    {
        base.ShowText();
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
            ManagerBase<ManagerData>.Instance.dataSeed.ChangeSeedPower(value);
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeGoodsIndex(GoodsType.GoldAddSeedPower, 1);
            GetComponentInParent<SlotBase>().Init();
            // The tip is keyed to this item's own cropType, where most sibling items pass Crop1.
            FarmController.Instance.uITip.AddTip(TipType.Upgrade, cropType, UpgradeTips.Gold.ToString());
        }
    }
}
