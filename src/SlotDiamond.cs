/*
 * Sells goods paid for with diamonds. Init moves the fixed goods objects under this slot, fills
 * their price labels from the diamond price table and shows the current diamond profit bonus.
 * ButtonBuy is wired to the item buttons with a 1-based option number: it checks the diamond
 * balance, deducts the price, then runs one effect. The effects are a profit bonus, an immediate
 * seed harvest, a 4-hour, 24-hour or 7-day time skip for unlocked fields, or free boxes. Each
 * effect writes to the shared ManagerData stores and queues a tip on the farm controller.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SlotDiamond : SlotBase
{
    public Text[] priceText;
    public GameObject[] goods;

    public Text currentProfit;

    /// <summary>
    /// Reparenting with SetAsLastSibling returns every good to this slot in array order, including
    /// one that SlotMain moved away earlier. priceText[i] pairs with diamond_GoodsPrice[i], so the
    /// price table needs at least as many entries as there are labels.
    /// </summary>
    public override void Init()
    {
        for (int i = 0; i < goods.Length; i++)
        {
            goods[i].transform.SetParent(transform);
            goods[i].transform.SetAsLastSibling();
        }

        for (int i = 0; i < priceText.Length; i++)
        {
            priceText[i].text = ManagerData.Instance.dataGoods.diamond_GoodsPrice[i].ToString();
        }

        ShowProfit();
    }

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="index">index 为购买选项的序列</param>
    public void ButtonBuy(int index)
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);

        if (ManagerData.Instance.dataDiamond.GetDiamondCount() < ManagerData.Instance.dataGoods.diamond_GoodsPrice[index - 1])
        {
            GetComponentInParent<PanelShop>().ShowShop(4);
            return;
        }

        // Diamonds are deducted before the effect runs, so the effect methods themselves neither
        // check nor charge the balance.
        ManagerData.Instance.dataDiamond.ReduceDiamondCount(ManagerData.Instance.dataGoods.diamond_GoodsPrice[index - 1]);

        switch (index)
        {
            case 1:
                {
                    AllProfits();
                    break;
                }
            case 2:
                {
                    Harvest();
                    break;
                }
            case 3:
                {
                    Move4Hours();
                    break;
                }
            case 4:
                {
                    Move7Days();
                    break;
                }
            case 5:
                {
                    Move24Hours();
                    break;
                }
            case 6:
                {
                    Add3Box();
                    break;
                }
            case 7:
                {
                    AddGoldenBox();
                    break;
                }
            default: { break; }
        }
    }

    /// <summary>
    /// Raises the diamond profit bonus by 3 through the crop store, then refreshes the label so it
    /// shows the new total.
    /// </summary>
    void AllProfits()//全部产量
    {
        ManagerData.Instance.dataCrop.ChangeAllProfitsByDiamond(3);
        FarmController.Instance.uITip.AddTip(TipType.Upgrade, CropType.Crop1, UpgradeTips.Diamond.ToString());
        ShowProfit();
    }

    /// <summary>
    /// The label's Language component holds one format string per language. The active language
    /// index picks one, and the bonus total fills its placeholder.
    /// </summary>
    void ShowProfit()
    {
        int languageIndex = ManagerData.Instance.dataLanguage.GetLanguageIndex();
        currentProfit.text = string.Format(currentProfit.GetComponent<Language>().languageText[languageIndex],
            ManagerData.Instance.dataCrop.GetAllProfitsByDiamond());
    }

    /// <summary>
    /// Adds the harvest seed amount both to the spendable seed count and to the lifetime seed
    /// statistic. It then sets the static flag that asks the farm to show seed power and reloads
    /// the Farm scene with no delay.
    /// </summary>
    void Harvest()//采收种子
    {
        ManagerData.Instance.dataSeed.AddSeedCount(ManagerData.Instance.dataSeed.GetHarvestSeedCount());
        ManagerData.Instance.dataInfo.AddAllSeedCount(ManagerData.Instance.dataSeed.GetHarvestSeedCount());
        FarmController.showSeedPower = true;
        FarmController.Instance.uITip.AddTip(TipType.Upgrade, CropType.Crop1, UpgradeTips.Diamond.ToString());
        ManagerBase<ManagerScene>.Instance.LoadScene(SceneName.Farm, 0f);
    }

    /// <summary>
    /// Treats crop i and field i as the same slot by casting the loop index to CropType. Each
    /// unlocked crop's current time advances by 14400 (4 × 3600, matching the "4" tip); locked
    /// fields are left unchanged.
    /// </summary>
    void Move4Hours()//移动时间4H
    {
        for (int i = 0; i < ManagerData.cropCount; i++)
        {
            CropType cropType = (CropType)i;
            if (!ManagerData.Instance.dataField.GetFieldUnlock(i))//是否解锁
            {
                continue;
            }

            float time = ManagerData.Instance.dataCrop.GetTimeInterval(cropType);
            float currentTime = ManagerData.Instance.dataCrop.GetCurrentTime(cropType);
            ManagerData.Instance.dataCrop.SetCurrentTime(cropType, currentTime + 14400);
        }

        FarmController.Instance.uITip.AddTip(TipType.MoveColck, CropType.Crop1, "4");
    }

    /// <summary>
    /// Same loop as Move4Hours with 604800 (7 × 86400); the tip reports the skip as 168 hours.
    /// </summary>
    void Move7Days()//移动时间7D
    {
        for (int i = 0; i < ManagerData.cropCount; i++)
        {
            CropType cropType = (CropType)i;
            if (!ManagerData.Instance.dataField.GetFieldUnlock(i))//是否解锁
            {
                continue;
            }

            float time = ManagerData.Instance.dataCrop.GetTimeInterval(cropType);
            float currentTime = ManagerData.Instance.dataCrop.GetCurrentTime(cropType);
            ManagerData.Instance.dataCrop.SetCurrentTime(cropType, currentTime + 604800);
        }

        FarmController.Instance.uITip.AddTip(TipType.MoveColck, CropType.Crop1, "168");
    }

    /// <summary>
    /// Same loop with 86400, i.e. 24 × 3600, reported as 24 in the tip.
    /// </summary>
    void Move24Hours()//移动时间24H
    {
        for (int i = 0; i < ManagerData.cropCount; i++)
        {
            CropType cropType = (CropType)i;
            if (!ManagerData.Instance.dataField.GetFieldUnlock(i))//是否解锁
            {
                continue;
            }

            float time = ManagerData.Instance.dataCrop.GetTimeInterval(cropType);
            float currentTime = ManagerData.Instance.dataCrop.GetCurrentTime(cropType);
            ManagerData.Instance.dataCrop.SetCurrentTime(cropType, currentTime + 86400);
        }

        FarmController.Instance.uITip.AddTip(TipType.MoveColck, CropType.Crop1, "24");
    }

    /// <summary>
    /// Grants 3 free boxes and adds the same 3 to the lifetime box statistic, keeping both counts
    /// in step.
    /// </summary>
    void Add3Box()//增加3个种子盒子
    {
        ManagerData.Instance.dataGoods.ChangeFreeBoxCount(3);
        ManagerData.Instance.dataInfo.AddAllShoeBox(3);

        FarmController.Instance.uITip.AddTip(TipType.AddBox, CropType.Crop1, "3");

    }

    /// <summary>
    /// Grants one free gold box and counts it as one box in the lifetime statistic.
    /// </summary>
    void AddGoldenBox()//金盒子
    {
        ManagerData.Instance.dataGoods.ChangeFreeGoldBoxCount(1);
        ManagerData.Instance.dataInfo.AddAllShoeBox(1);
        FarmController.Instance.uITip.AddTip(TipType.AddGoldBox, CropType.Crop1, "1");
    }

}
