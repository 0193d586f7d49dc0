/*
 * Shop item that grants a common box, paid either with a free-box credit or with gold. ShowPrice
 * shows the affordable button sprite (index 1) when gold covers the price or a free box is held.
 * ShowText switches between the price display and the free display, and puts the free-box count
 * into the localised text. ButtonBuy uses the free credit first. Either way it advances the
 * purchase count, rebuilds the parent slot, sets the box type to common and opens the box panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldAddOneBox : GoodsBase
{
    public GameObject goldPrice;
    public GameObject goldFree;
    public override void ShowPrice()
    {
        priceText.text = price.GoldCountText;
        buttonImage.sprite = buttonSprite[(ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price || ManagerBase<ManagerData>.Instance.dataGoods.GetFreeBoxCount() > 0) ? 1 : 0];
    }
    public override void ShowText()
    {
        int languageIndex = ManagerBase<ManagerData>.Instance.dataLanguage.GetLanguageIndex();
        goldPrice.SetActive(ManagerBase<ManagerData>.Instance.dataGoods.GetFreeBoxCount() <= 0);
        goldFree.SetActive(ManagerBase<ManagerData>.Instance.dataGoods.GetFreeBoxCount() > 0);
        goodsText[0].text = string.Format(goodsText[0].GetComponent<Language>().languageText[languageIndex], ManagerBase<ManagerData>.Instance.dataGoods.GetFreeBoxCount());
    }
    public override void ButtonBuy()
    {
        base.ButtonBuy();
        // The free credit is checked first, so while a free box is held, pressing never costs
        // gold.
        if (ManagerBase<ManagerData>.Instance.dataGoods.GetFreeBoxCount() > 0)
        {
            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeFreeBoxCount(-1);
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeGoodsIndex(GoodsType.GoldAddOneBox, 1);
            // SlotBox.Init recycles and re-creates every item in the slot, this one included, so
            // the item is rebuilt with the updated price.
            GetComponentInParent<SlotBase>().Init();
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeOpenBoxType(BoxType.CommonBox);
            ManagerBase<ManagerPanel>.Instance.EnterPanel(PanelType.PanelOpenBox);
        }
        else if (ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= price)
        {
            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
            ManagerBase<ManagerData>.Instance.dataGold.ReduceGoldCount(price);
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeGoodsIndex(GoodsType.GoldAddOneBox, 1);
            // Only the gold path advances the Crop1-keyed index, which SlotBox reads to choose the
            // next gold price; a free opening leaves the price unchanged.
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeGoodsIndex(GoodsType.GoldAddOneBox, CropType.Crop1, 1);
            GetComponentInParent<SlotBase>().Init();
            ManagerBase<ManagerData>.Instance.dataGoods.ChangeOpenBoxType(BoxType.CommonBox);
            ManagerBase<ManagerPanel>.Instance.EnterPanel(PanelType.PanelOpenBox);
        }
    }
}
