/*
 * Receives platform callbacks as public methods that each take one string, and applies their
 * results to game data. Static fields hold shared context: callers set dollarType or videoType
 * before starting a purchase or video, and the matching callback switches on that value. Other
 * code reads isVideoReady, for example to decide whether guide video steps can run. Start forces
 * video readiness in test mode and then shows or hides the video buttons.
 */
using UnityEngine;
using System;

public class SystemNotify : MonoBehaviour {

    /// <summary>
    /// Starts false, so the video buttons stay hidden until a ready callback or test mode sets it.
    /// </summary>
    public static bool isVideoReady = false;
    public GameObject[] videoButton;
    public static int shareBonusType;
    public static DollarType dollarType;
    public static Action OnBought;
    public static VideoType videoType;
    public static Action OnDoubleAni;
    void Start () {
        if (ManagerData.isTest) {
            isVideoReady = true;
        }
        SetGift();
    }
    void SetGift()
    {
        for (int i = 0; i < videoButton.Length; i++) {
            videoButton[i].SetActive( isVideoReady);
        }       
    }
    /**
     * @brief 视频广告状态更新回调
     * @param param isReady 视频广告是否准备好 1:OK 0:否                  
     */
    public void NotifyVideoReady(string param)
    {
        // An empty parameter leaves readiness unchanged but still refreshes the buttons; 1 means
        // ready and any other integer means not ready.
        if (param.Length > 0)
        {      
            if (int.Parse(param) == 1)
            {
                isVideoReady = true;
            }
            else
            {
                isVideoReady = false;
            }         
        }
        SetGift();
       
    }
    /**
     * @brief 朋友圈分享回调
     * @param param isShareCompleted 分享是否成功 1:成功 0:不成功               
     */
    public void NotifyShareCompleted(string param)
    {
        if (shareBonusType == 0)
        {
           
        }
        if (shareBonusType == 1)
        {
           
        }
    }
    /**
      * @brief 购物回调
      */
    public void NotifyItemBought(string result)
    {
        switch (dollarType)
        {
            case DollarType.AddDiamond:       
                var diamondValues = ManagerBase<ManagerData>.Instance.dataGoods.dollar_AddDiamondValue;
                int itemIndex;
                // The result is a one-based index into the diamond value list, so "2" adds the
                // second entry; a missing list, non-numeric text or an index outside 1 to Count
                // returns before OnBought fires.
                if (diamondValues == null || !int.TryParse(result, out itemIndex) || itemIndex < 1 || itemIndex > ((System.Collections.ICollection)diamondValues).Count)
                    return;
                ManagerBase<ManagerData>.Instance.dataDiamond.AddDiamondCount(diamondValues[itemIndex - 1]);
                ManagerBase<ManagerData>.Instance.dataInfo.AddAllDiamondCount(diamondValues[itemIndex - 1]);
                FarmController.Instance.uITip.AddTip(TipType.AddDiamond, CropType.Crop1, diamondValues[itemIndex - 1].ToString());
                break;
            case DollarType.SeedMultiple:             
                // The purchase doubles the current harvest seed multiple, so 2 becomes 4; the
                // result text is not used in this case.
                ManagerBase<ManagerData>.Instance.dataSeed.ChangeHavestSeedCountMutiple(ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestSeedCountMultiple() * 2);
                FarmController.Instance.uITip.AddTip(TipType.AddHarvestSeedMultiple, CropType.Crop1, ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestSeedCountMultiple().ToString());
                break;
        }
        // OnBought fires after any handled purchase, including a dollarType that matches no case.
        if (OnBought != null)
            OnBought();
    }
    /**
      * @brief 视频广告观看完成回调
      */
    public void NotifyVideoWatched(string param)
    {
        // The parameter is not used; the stored videoType decides the reward, so it must be set
        // before the video is requested.
        switch (videoType)
        {
            case VideoType.SunVideo:
                FarmController.Instance.SunBonus();
                // Sun and Rain rewards also add one to that video's watch count, which the guide's
                // Rain and Shine steps measure against their baseline.
                ManagerBase<ManagerData>.Instance.dataVideo.ChangeVideo(videoType, 1);
                ManagerBase<ManagerData>.Instance.dataCrop.ChangeAllProfitsByDiamond(ManagerBase<ManagerData>.Instance.dataCrop.GetAllProfitsByDiamond());
                break;
            case VideoType.RainVideo:
                ManagerBase<ManagerData>.Instance.dataCrop.ChangeAllProfitsByDiamond(ManagerBase<ManagerData>.Instance.dataCrop.GetAllProfitsByDiamond());
                ManagerBase<ManagerData>.Instance.dataVideo.ChangeVideo(videoType, 1);
                ManagerBase<ManagerTime>.Instance.AddVideoBoosterTime();
                break;
            case VideoType.HarvestVideo:              
                FarmController.Instance.StartHarvest();
                break;
            case VideoType.StartVideo:
                if (OnDoubleAni != null) {
                    OnDoubleAni();
                }         
                break;
        }
    }

    public enum DollarType {
        AddDiamond,
        SeedMultiple
    }

    public enum VideoType
    {
        SunVideo,
        RainVideo,
        HarvestVideo,
        StartVideo
    }
}
