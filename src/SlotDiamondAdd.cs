/*
 * Lists the real-money diamond packs. Init fills price labels straight from
 * dollar_AddDiamondPrice, fills amount labels from localized format strings with
 * dollar_AddDiamondValue, and marks the pending purchase type as AddDiamond. ButtonBuy records the
 * chosen pack and starts the platform purchase; only in test mode does it credit diamonds at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SlotDiamondAdd : SlotBase
{
    public Text[] priceText;
    public Text[] countText;
    public GameObject[] goods;

    private int index;

    public override void Init()
    {
        for (int i = 0; i < goods.Length; i++)
        {
            goods[i].transform.SetParent(transform);
            goods[i].transform.SetAsLastSibling();
        }

        for (int i = 0; i < priceText.Length; i++)
        {
            priceText[i].text = ManagerData.Instance.dataGoods.dollar_AddDiamondPrice[i];
        }

        for (int i = 0; i < countText.Length; i++)
        {
            int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
            countText[i].text = string.Format(countText[i].GetComponent<Language>().languageText[languageIndex],
                ManagerData.Instance.dataGoods.dollar_AddDiamondValue[i]);
        }

        SystemNotify.dollarType = SystemNotify.DollarType.AddDiamond;
    }

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="index">index 为购买选项的序列</param>
    public void ButtonBuy(int index)
    {
        // index is 1-based, so pack 2 credits dollar_AddDiamondValue[1]. The shared static
        // purchase type is set right before BuyItem so the purchase is handled as a diamond pack.
        this.index = index;

        SystemNotify.dollarType = SystemNotify.DollarType.AddDiamond;
        SystemPorting.BuyItem(index);

        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);

        // In test mode the credit, the lifetime diamond statistic and the tip are applied here
        // directly, after BuyItem has already been called.
        if (ManagerData.isTest)
        {
            ManagerData.Instance.dataDiamond.AddDiamondCount(ManagerData.Instance.dataGoods.dollar_AddDiamondValue[index - 1]);
            ManagerData.Instance.dataInfo.AddAllDiamondCount(ManagerData.Instance.dataGoods.dollar_AddDiamondValue[index - 1]);
            FarmController.Instance.uITip.AddTip(TipType.AddDiamond, CropType.Crop1, ManagerData.Instance.dataGoods.dollar_AddDiamondValue[index - 1].ToString());
        }
    }
}
