/*
 * Places a gift icon on a panel. It appears once that panel's gift wait time reaches zero, picks a
 * random reward from the gift lists, and pays it out on click. The panel type comes from the
 * nearest PanelBase above the parent, and every gift state is keyed by it. OnGiftClick restarts
 * the wait, applies the reward through one of the Add or Move methods, and calls ShowGift again.
 */
using UnityEngine;

public class Gift : MonoBehaviour {

    PanelType panel;
    GiftType giftType;
    string rewardValue;

    public void Init()
    {
        panel = transform.parent.GetComponentInParent<PanelBase>().panelType;
        // The icon listens to wait-time changes only when GetGift is false for this panel.
        if (!ManagerData.Instance.dataGift.GetGift(panel)) {
            ManagerData.Instance.dataGift.OnChangeGiftWaitTime += ShowGift;
        }
        ShowGift();
    }
    void ShowGift()
    {
        gameObject.SetActive(ManagerData.Instance.dataGift.GetGiftWaitTime(panel) <= 0);
        if (ManagerData.Instance.dataGift.GetGiftWaitTime(panel) <= 0)
        {
            ManagerData.Instance.dataGift.SetGift(panel, true);                  
            // Rerolls while the pick is a box and fewer than nine crops are unlocked.
            do
            {
                // Type and value share index i, so giftsTypeList and giftsValueList have to line
                // up entry for entry.
                int i = Random.Range(0, ManagerData.Instance.dataGift.giftsTypeList.Count);
                rewardValue = ManagerData.Instance.dataGift.giftsValueList[i];
                giftType = (GiftType)System.Enum.Parse(typeof(GiftType), ManagerData.Instance.dataGift.giftsTypeList[i]);
                // Gold rewards scale with the balance. At 500 or less the reward is 1.14K; from
                // 50B up it is the listed value; in between it is a fifth of the balance, so 10K
                // gold gives 2K.
                if (giftType == GiftType.Gold)
                {
                    if (ManagerData.Instance.dataGold.GetGoldCount() <= new GoldNum("500"))
                    {
                        rewardValue = "1.14K";
                    }
                    else
                    {
                        rewardValue = ManagerData.Instance.dataGold.GetGoldCount() >= new GoldNum("50B") ? ManagerData.Instance.dataGift.giftsValueList[i] : (ManagerData.Instance.dataGold.GetGoldCount() / 5f).GoldCountText4;
                    }

                }
            } while (ManagerData.Instance.dataCrop.GetUnlockCropCount() < 9 && giftType == GiftType.Box);
              
        }
        
    }

    public void MoveSomeHours(string hours)
    {
        for (int i = 0; i < ManagerData.cropCount; i++)
        {
            CropType type= (CropType)i;
            if (ManagerData.Instance.dataField.GetFieldUnlock(i))
            {
                float timeInterval = ManagerData.Instance.dataCrop.GetTimeInterval(type);
                // Hours become seconds, so 2 hours adds 7200 to the crop's current time. The field
                // unlock is checked with the same index i as the crop type.
                float currentTime= ManagerData.Instance.dataCrop.GetCurrentTime(type)+int.Parse(hours)*60*60;
                ManagerData.Instance.dataCrop.SetCurrentTime(type, currentTime);
            }
        }
        FarmController.Instance.uITip.AddTip(TipType.MoveColck, CropType.Crop1,hours);
    }

    /// <summary>
    /// Each Add method credits the balance, adds the same amount to the lifetime totals in
    /// dataInfo, and shows a tip with the value.
    /// </summary>
    public void AddGold(string goldNum)
    {
        ManagerData.Instance.dataGold.AddGoldCount(new GoldNum(goldNum));
        ManagerData.Instance.dataInfo.AddAllGoldCount(new GoldNum(goldNum));
        FarmController.Instance.uITip.AddTip(TipType.AddGold, CropType.Crop1, goldNum);
    }

    public void AddSeed(string seedNum)
    {
        ManagerData.Instance.dataSeed.AddSeedCount(new GoldNum(seedNum));
        ManagerData.Instance.dataInfo.AddAllSeedCount(new GoldNum(seedNum));
        FarmController.Instance.uITip.AddTip(TipType.AddSeed, CropType.Crop1, seedNum);
    }

    public void AddDiamond(string value)
    {
        ManagerData.Instance.dataDiamond.AddDiamondCount(int.Parse(value));
        ManagerData.Instance.dataInfo.AddAllDiamondCount(int.Parse(value));
        FarmController.Instance.uITip.AddTip(TipType.AddDiamond, CropType.Crop1, value);
    } 

    public void AddBox(string value)
    {
        ManagerData.Instance.dataGoods.ChangeFreeBoxCount(int.Parse(value));
        ManagerData.Instance.dataInfo.AddAllShoeBox(int.Parse(value));
        FarmController.Instance.uITip.AddTip(TipType.AddBox, CropType.Crop1, value);
    }

    public void OnGiftClick()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        // The wait restarts before the reward is paid, so the ShowGift call at the end reads the
        // new wait time.
        ManagerData.Instance.dataGift.SetGiftWaitTime(panel);
        ManagerData.Instance.dataGift.AddGetAllGiftCount();
        switch (giftType)
        {
            case GiftType.Diamond:
                AddDiamond(rewardValue);
                break;
            case GiftType.Seed:
                AddSeed(rewardValue);
                break;
            case GiftType.Gold:
                AddGold(rewardValue);
                break;
            case GiftType.Time:
                MoveSomeHours(rewardValue);
                break;
            case GiftType.Box:
                AddBox(rewardValue);
                break;
            default:
                break;
        }
        ShowGift();
    }

}
