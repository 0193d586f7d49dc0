/*
 * Runs a shop slot that opens a gold box. It first spends a free gold-box credit if one is held,
 * then tries diamonds, and otherwise routes to the diamond shop. ShowText tests the same credit
 * count to choose between the price badge and the free badge, and formats that count into the
 * localized label. Both paying paths record the purchase, refresh the parent slot and set the box
 * type before they open the box panel.
 */
using UnityEngine;

public class DiamondAddGoldenBox : GoodsBase
{
    public GameObject goldPrice;
    public GameObject goldFree;
    public override void ShowPrice()
    {
        priceText.text = price.GoldCountText;
    }
    public override void ShowText()
    {
        int index = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        // The two badges use opposite tests, so exactly one is active. A count of zero or below
        // shows the price.
        goldPrice.SetActive(ManagerData.Instance.dataGoods.GetFreeGoldBoxCount() <= 0);
        goldFree.SetActive(ManagerData.Instance.dataGoods.GetFreeGoldBoxCount() > 0);
        goodsText[0].text = string.Format(goodsText[0].GetComponent<Language>().languageText[index], ManagerData.Instance.dataGoods.GetFreeGoldBoxCount());
    }
    public override void ButtonBuy()
    {
        base.ButtonBuy();
        // A free credit is checked before diamonds, so a player holding both keeps the diamonds.
        if (ManagerData.Instance.dataGoods.GetFreeGoldBoxCount() > 0)
        {
            ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
            ManagerData.Instance.dataGoods.ChangeFreeGoldBoxCount(-1);
            ManagerData.Instance.dataGoods.ChangeGoodsIndex(GoodsType.DiamondAddGoldenBox, 1);
            GetComponentInParent<SlotBase>().Init();
            ManagerData.Instance.dataGoods.ChangeOpenBoxType(BoxType.GoldBox);
            ManagerPanel.Instance.EnterPanel(PanelType.PanelOpenBox);
        }
        else if (ManagerData.Instance.dataDiamond.GetDiamondCount() >= int.Parse(price.GoldCountText))
        {
            ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
            ManagerData.Instance.dataDiamond.ReduceDiamondCount(int.Parse(price.GoldCountText));
            ManagerData.Instance.dataGoods.ChangeGoodsIndex(GoodsType.DiamondAddGoldenBox, 1);
            GetComponentInParent<SlotBase>().Init();
            ManagerData.Instance.dataGoods.ChangeOpenBoxType(BoxType.GoldBox);
            Debug.Log(ManagerData.Instance.dataGoods.GetOpenBoxType() + "-----------");
            ManagerPanel.Instance.EnterPanel(PanelType.PanelOpenBox);
        }
        else
        {
            PanelShop.shopType = ShopType.DiamondAdd;
            ManagerPanel.Instance.EnterPanel(PanelType.PanelShop);
        }
    }

}
