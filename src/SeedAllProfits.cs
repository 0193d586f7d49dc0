/*
 * Shop item that spends seeds to raise every crop's profits by its value. The button uses sprite 1
 * when seeds cover the price. A purchase advances the item's index, rebuilds the parent slot and
 * shows a seed upgrade tip.
 */
using UnityEngine.UI;

public class SeedAllProfits : GoodsBase
{
    public override void ShowPrice()
    {
        priceText.text = price.GoldCountText;
        buttonImage.sprite = buttonSprite[ManagerBase<ManagerData>.Instance.dataSeed.GetSeedCount() >= price ? 1 : 0];
    }
    public override void ShowText()
    {
        int languageIndex = ManagerBase<ManagerData>.Instance.dataLanguage.GetLanguageIndex();
        goodsText[0].text = string.Format(goodsText[0].GetComponent<Language>().languageText[languageIndex], value);
    }
    public override void ButtonBuy()
    {
        base.ButtonBuy();
        if (ManagerBase<ManagerData>.Instance.dataSeed.GetSeedCount() >= price)
        {
            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
            ManagerBase<ManagerData>.Instance.dataSeed.ReduceSeedCount(price);
            // Same profit change as GoldAllProfits, but paid with seeds.
            ManagerBase<ManagerData>.Instance.dataCrop.ChangeAllProfits(value);
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeGoodsIndex(GoodsType.SeedAllProfits, 1);
            GetComponentInParent<SlotBase>().Init();
            FarmController.Instance.uITip.AddTip(TipType.Upgrade, CropType.Crop1, UpgradeTips.Seed.ToString());
        }
    }
}
