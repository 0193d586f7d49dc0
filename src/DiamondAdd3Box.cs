/*
 * Sells three free boxes for diamonds: the price text is parsed as the diamond cost, and a short
 * balance sends the player to the diamond shop instead.
 */
using UnityEngine;

public class DiamondAdd3Box : GoodsBase
{

    public override void ShowPrice()
    {
        priceText.text = price.GoldCountText;
    }

    public override void ButtonBuy()
    {
        base.ButtonBuy();
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        // int.Parse needs the price text to be a plain integer, such as 30, and not a shortened
        // amount.
        if (ManagerData.Instance.dataDiamond.GetDiamondCount() >=int.Parse(price.GoldCountText))
        {
            ManagerData.Instance.dataDiamond.ReduceDiamondCount(int.Parse(price.GoldCountText));
            ManagerData.Instance.dataGoods.ChangeFreeBoxCount(3);
            ManagerData.Instance.dataInfo.AddAllShoeBox(3);
            GetComponentInParent<SlotBase>().Init();
            FarmController.Instance.uITip.AddTip(TipType.AddBox, CropType.Crop1, "3");
        }
        else
        {
            PanelShop.shopType = ShopType.DiamondAdd;
            ManagerPanel.Instance.EnterPanel(PanelType.PanelShop);
        }
    }


}
