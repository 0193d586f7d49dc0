/*
 * Per-crop shop item that spends seeds to lower the price of adding crops of that type by its
 * value. ShowText enables and formats only the text named after cropType. A purchase advances the
 * index for that crop and rebuilds the parent slot.
 */
using UnityEngine.UI;

public class SeedCutCropPrice : GoodsBase
{
    public override void ShowPrice()
    {
        priceText.text = price.GoldCountText;
        buttonImage.sprite = buttonSprite[ManagerBase<ManagerData>.Instance.dataSeed.GetSeedCount() >= price ? 1 : 0];
    }
    public override void ShowText()
    {
        for (int i = 0; i < goodsText.Length; i++)
        {
            goodsText[i].gameObject.SetActive(goodsText[i].name == cropType.ToString());
            if (goodsText[i].name == cropType.ToString())
            {
                int languageIndex = ManagerBase<ManagerData>.Instance.dataLanguage.GetLanguageIndex();
                goodsText[i].text = string.Format(goodsText[i].GetComponent<Language>().languageText[languageIndex], value);
            }
        }
    }
    public override void ButtonBuy()
    {
        base.ButtonBuy();
        if (ManagerBase<ManagerData>.Instance.dataSeed.GetSeedCount() >= price)
        {
            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
            ManagerBase<ManagerData>.Instance.dataSeed.ReduceSeedCount(price);
            // Changes the add-count price cut for this item's cropType only.
            ManagerBase<ManagerData>.Instance.dataCrop.ChangeAddCountPriceCutOff(cropType, value);
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeGoodsIndex(GoodsType.SeedCutCropPrice, cropType, 1);
            GetComponentInParent<SlotBase>().Init();
            FarmController.Instance.uITip.AddTip(TipType.Upgrade, CropType.Crop1, UpgradeTips.Seed.ToString());
        }
    }
}
