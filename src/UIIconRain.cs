/*
 * A rain booster button. Every second, it shows the booster time left, toggles its tip and starts
 * or removes a pooled rain particle effect over the farm. When the timer ends, it also reduces
 * crop profits by the amount GetAllProfitsByDiamond reports. It slides 200 units right unless the
 * guide count is at least 6 and there is no sun bonus. At exactly task 6, a pooled hand points at
 * the button until it is clicked. Clicking opens the video panel set to the rain video type.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIIconRain : UIBase
{
    public Text rainTimeText;
    public GameObject tip;
    /// <summary>
    /// Once clicked, the guide hand is not shown again by this instance, even at task 6.
    /// </summary>
    bool isClick;
    GameObject hand;
    Animator HandAni;
    Vector3 restPos;
    ParticleSystem particleRain;


    internal override void Init()
    {
        base.Init();
        // The first call runs immediately, then repeats every second for the object's lifetime.
        InvokeRepeating("ShowRainTime", 0, 1f);
        FarmController.Instance.uIIconRain = this;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        restPos = rectTransform.anchoredPosition;
        ShowTip(false);
        GuidShow();
        isClick = false;
    }

    public void GuidShow()
    {
        // The hand appears only at exactly task 6. At any other count, the else branch retires it.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() == 6 && !isClick)
        {
            if (hand == null)
            {
                hand = ManagerPool.Instance.prefab.GetObject(PrefabType.GuidTipHand);
                hand.transform.parent = transform;
                hand.transform.localPosition = Vector3.zero;
                hand.transform.localScale = Vector3.one;
                HandAni = hand.GetComponentInChildren<Animator>();
            }
            HandAni.SetTrigger("isClick");
        }
        else
        {
            if (hand != null)
            {
                HandAni.SetTrigger("isDisappear");
                // The fields are cleared at once, so a later GuidShow takes a fresh hand from the
                // pool.
                ManagerPool.Instance.prefab.RecycleObject(PrefabType.GuidTipHand, hand, 0.333f);
                hand = null;
                HandAni = null;
            }
        }

        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() >= 6)
        {
            Show(true);
        }
        else
        {
            Show(false);
        }
    }

    internal override void Show(bool show)
    {
        base.Show(show);

        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 6 || FarmController.Instance.isSunBonus)
        {
            show = false;
        }

        if (isShow == show)
        {
            return;
        }
        isShow = show;
        if (show)
        {
            rectTransform.DOAnchorPosX(restPos.x, 0.2f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            rectTransform.DOAnchorPosX(restPos.x + 200f, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    void ShowRainTime()
    {
        int time = ManagerTime.Instance.GetVideoBoosterTimeLeftSeconds();
        // Negative values are clamped so the text and checks below treat an expired booster as 0.
        time = time < 0 ? 0 : time;
        // For example, 3725 s gives 1, 125/60=2 and 5, producing "1H 02M 05S". Hours are not
        // capped, so 36000 s gives "10H".
        rainTimeText.text = (time / 3600).ToString("D1") + "H " + ((time % 3600) / 60).ToString("D2") + "M " + (time % 60).ToString("D2") + "S";
        rainTimeText.gameObject.SetActive(time > 0);
        ShowTip(time > 0);
        if (time == 0)
        {
            // The null check makes the recycle and profit reduction happen once per expiry rather
            // than every second.
            if (particleRain != null)
            {
                ManagerPool.Instance.effects.RecycleObject(EffectType.Rain, particleRain.gameObject);
                ManagerData.Instance.dataCrop.ReduceAllProfitsByDiamond(ManagerData.Instance.dataCrop.GetAllProfitsByDiamond());
                particleRain = null;
            }
        }
        else
        {
            if (particleRain == null)
            {
                // The effect is created lazily on the first active tick and kept until the timer
                // reaches 0.
                particleRain = ManagerPool.Instance.effects.GetObject(EffectType.Rain).GetComponent<ParticleSystem>();
                particleRain.transform.SetParent(FarmController.Instance.transform);
                particleRain.transform.localScale = Vector3.one;
                particleRain.transform.localRotation = Quaternion.Euler(Vector3.one * 90f);
                particleRain.transform.localPosition = new Vector3(100f, 600f);
            }
            particleRain.Play();
        }

    }

    public void ShowTip(bool show)
    {
        tip.SetActive(show);
    }
    public void ButtonRain()
    {

        // Setting isClick makes the next GuidShow recycle the hand instead of re-triggering it.
        isClick = true;
        if (HandAni!=null)
        {
            HandAni.SetTrigger("isDisappear");
        }
        // videoType is set before EnterPanel so the video panel sees the rain type.
        SystemNotify.videoType = SystemNotify.VideoType.RainVideo;
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelVideo);
    }
}
