/*
 * Video-offer panel that shows the sun or rain variant according to SystemNotify.videoType. It
 * refreshes a booster countdown each second and has a button that closes the panel and opens the
 * video ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelVideo : PanelBase
{

    public GameObject sunSlot;
    public GameObject rainSlot;
    public GameObject[] rainTimeText;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelVideo;       
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        // Cancelling first stops re-entry from starting a second repeating refresh.
        CancelInvoke("ShowRainTime");
        InvokeRepeating("ShowRainTime", 0, 1);

        sunSlot.SetActive(SystemNotify.videoType == SystemNotify.VideoType.SunVideo);
        rainSlot.SetActive(SystemNotify.videoType == SystemNotify.VideoType.RainVideo);       
    }

    private void ShowRainTime()
    {
        int time = ManagerTime.Instance.GetVideoBoosterTimeLeftSeconds();
        time = time < 0 ? 0 : time;
        // Formats seconds as hours, minutes and seconds, e.g. 3725 shows as 1H 02M 05S; negatives
        // clamp to 0, which swaps to the second text.
        rainTimeText[0].GetComponent<Text>().text = (time / 3600).ToString("D1") + "H " + ((time % 3600) / 60).ToString("D2") + "M " + (time % 60).ToString("D2") + "S";
        rainTimeText[0].SetActive(time > 0);
        rainTimeText[1].SetActive(time == 0);
    }

    public void ButtonVideo()
    {      
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ButtonExit();
        SystemPorting.OpenVideoAd();
        if (ManagerData.isTest)
        {
            GameObject.Find("SystemNotify").GetComponent<SystemNotify>().NotifyVideoWatched("0");
        }
    }
}
