/*
 * Harvest panel that counts down until the crop can be harvested, then swaps the notify and video
 * buttons for a harvest button. Entering shows the seed reward and starts a once-per-second
 * ShowTimer refresh. The video button sets SystemNotify.videoType before the ad opens. In test
 * mode it calls the watched handler straight away.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelHarvest : PanelBase
{
    public Text seedCountText;
    public GameObject tipText;
    public GameObject icon;
    public GameObject timer;
    public GameObject buttonNotify;
    public GameObject buttonVideo;
    public GameObject buttonHarvest;
    public Text timerText;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelHarvest;
    }
    internal override void OnEnter()
    {
        base.OnEnter();
        ShowSeed();
        ShowUI();
        // Cancelling first keeps repeated entries from stacking several one-second repeats.
        CancelInvoke("ShowTimer");
        InvokeRepeating("ShowTimer", 0.0f, 1);
    }
    void ShowSeed()
    {
        GoldNum gold = ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestSeedCount();
        seedCountText.text = "+" + gold.GoldCountText;
    }
    public void ShowUI()
    {
        int sec = ManagerBase<ManagerData>.Instance.dataCrop.GetHarvestTime();
        // Negative remaining time counts as ready.
        if (sec < 0)
            sec = 0;

        bool canHarvest = sec == 0;

        // When ready, the tip moves up and the icon moves down, filling the space the hidden timer
        // leaves.
        tipText.transform.localPosition = new Vector3(0, canHarvest ? 160 : 135, 0);
        icon.transform.localPosition = new Vector3(0, canHarvest ? -50 : 0, 0);
        timer.SetActive(!canHarvest);
        buttonNotify.SetActive(!canHarvest);
        buttonVideo.SetActive(!canHarvest);
        buttonHarvest.SetActive(canHarvest);
    }


    void ShowTimer()
    {
        // The buttons follow the countdown too, so the harvest button shows once it ends.
        ShowUI();
        int sec = ManagerBase<ManagerData>.Instance.dataCrop.GetHarvestTime();
        timerText.gameObject.SetActive(sec > 0);
        // Example: 3725 seconds shows "1H 02M 05S". Hours use D1, so they widen past 9 rather than
        // being padded.
        timerText.text = (sec / 3600).ToString("D1") + "H " + (sec % 3600 / 60).ToString("D2") + "M " + (sec % 60).ToString("D2") + "S";
    }


    public void ButtonNotify()
    {
        print("clickNotify");
        ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
        ButtonExit();
    }
    public void ButtonVideo()
    {
        ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
        ButtonExit();
        // Set before opening the ad so the watched notification can tell that the video came from
        // this panel.
        SystemNotify.videoType = SystemNotify.VideoType.HarvestVideo;
        SystemPorting.OpenVideoAd();
        if (ManagerData.isTest)
        {
            // Test builds call the watched handler directly with "0" instead of waiting for an ad.
            GameObject.Find("SystemNotify").GetComponent<SystemNotify>().NotifyVideoWatched("0");
        }
    }
    public void ButtonHarvest()
    {
        ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
        // With a harvest count of zero, the guide hand is shown on the harvest icon before the
        // harvest starts.
        if (ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestCount() == 0)
        {
            FarmController.Instance.uIIconHarvest.ShowGuidHand();
        }
        ButtonExit();
        FarmController.Instance.StartHarvest();
    }
}
