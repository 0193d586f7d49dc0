/*
 * Runs the sun icon: it appears from guide step 8, shows a pointing hand at step 8 until clicked,
 * and opens the sun video panel on click. ShowTip starts a 20-second countdown badge and disables
 * the button. When the countdown ends, ShowProfit counts up the sun profit while moving and
 * pulsing the icon, then returns it and re-enables the button. isShowProfit blocks Show from
 * moving the icon during that sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class UIIconSun : UIBase
{
    public Text profitCount;
    bool isClick;
    GameObject hand;
    Animator HandAni;
    Vector3 restPos;
    public GameObject collectTip;
    public Text timeText;
    /// <summary>
    /// True from the start of ShowProfit until the icon is back near its resting spot; while true,
    /// Show ignores every request.
    /// </summary>
    bool isShowProfit;
    internal override void Init()
    {
        base.Init();
        collectTip.SetActive(false);
        profitCount.gameObject.SetActive(false);
        FarmController.Instance.uIIconSun = this;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;
        restPos = rectTransform.anchoredPosition;
        GuidShow();
    }

    public void GuidShow()
    {
        // At step 8 the hand is created once and positioned 140 units below the icon; the click
        // trigger is set again on each call.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() == 8 && !isClick)
        {
            
            if (hand == null)
            {
                hand = ManagerPool.Instance.prefab.GetObject(PrefabType.GuidTipHand);
                hand.transform.parent = transform;
                hand.transform.localPosition = Vector3.down * 140f;
                hand.transform.localScale = Vector3.one;
                HandAni = hand.GetComponentInChildren<Animator>();
            }
            HandAni.SetTrigger("isClick");
        }
        else if (hand != null)
        {
            
            HandAni.SetTrigger("isDisappear");
            // Handed back to the pool with 0.8f after the disappear trigger.
            ManagerPool.Instance.prefab.RecycleObject(PrefabType.GuidTipHand,hand,0.8f );
            hand = null;
            HandAni = null;
        }

        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() >= 8)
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
        // Unlike the side icons, only the guide count forces a hide here; the sun bonus does not.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 8)
        {
            show = false;
        }
        if (isShow == show||isShowProfit)
        {
            return;
        }
  
        isShow = show;
        if (show)
        {
            rectTransform.DOAnchorPosY(restPos.y, 0.2f).Play().SetEase(Ease.OutQuad);
        }
        else
        {
            // Hidden by sliding 200 units up from the resting spot over 0.2 seconds.
            rectTransform.DOAnchorPosY(restPos.y + 200, 0.2f).Play().SetEase(Ease.OutQuad);
        }
    }

    public void ButtonSun()
    {
        if (HandAni != null)
        {
            HandAni.SetTrigger("isDisappear");
        }
        // The video type is stored in a static before the video panel opens.
        SystemNotify.videoType = SystemNotify.VideoType.SunVideo;
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelVideo);
        // isClick is set before GuidShow, so GuidShow takes the else branch and retires the hand.
        isClick = true;
        GuidShow();
    }

    public void ShowTip()
    {
        collectTip.SetActive(true);
        // SetLoops(-1) restarts the pulse endlessly until ShowTime kills it.
        collectTip.transform.DOScale(Vector3.one * 1.1f, 0.1f).Play().SetLoops(-1);
        StartCoroutine(ShowTime());
        // The button stays disabled until the last tween in ShowProfit completes.
        GetComponentInChildren<Button>().enabled = false;

    }

    IEnumerator ShowTime()
    {
        int second = 20;
        for (int i = 0; i < second; i++)
        {
            // Counts down from "20S" to "1S", one step per second.
            timeText.text = (second - i).ToString() + "S";
            yield return new WaitForSeconds(1f);
        }
        collectTip.SetActive(false);
        // Killing the looping scale tween and resetting the scale leaves the badge at normal size
        // for next time.
        collectTip.transform.DOKill();
        collectTip.transform.localScale = Vector3.one;
        StartCoroutine( ShowProfit());
    }

    public IEnumerator ShowProfit()
    {
        isShowProfit = true;
        float count = 0;
        profitCount.gameObject.SetActive(true);

        // Tweens a local float from 0 to the sun profit's value over 3 seconds; each update
        // truncates it to two decimals (12.3456 becomes 1234, then 12.34) and appends the unit's
        // enum name.
        DOTween.To(() => count, (x) => count = x, FarmController.Instance.sunPorfit.goldValue, 3).Play().
            OnUpdate(() =>{profitCount.text = ((int)(count * 100) / 100f) + ((GoldUnit)FarmController.Instance.sunPorfit.goldUnit).ToString();});

        // Moves to (0, -300) over 1 second, then pulses 26 yoyo loops of 0.1 seconds, 2.6 seconds
        // in all.
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(0,  -300), 1).Play().OnComplete(() =>
        {
            transform.DOScale(Vector3.one * 1.1f, 0.1f).Play().SetLoops(26, LoopType.Yoyo);
        });
        yield return new WaitForSeconds(3.5f);
        // After 3.5 seconds it returns to 10 units above the resting spot; only then is the profit
        // text hidden, the button enabled and the flag cleared.
        GetComponent<RectTransform>().DOAnchorPos(restPos + Vector3.up * 10, 0.1f).Play()
            .OnComplete(() => {
                profitCount.gameObject.SetActive(false);
                GetComponentInChildren<Button>(true).enabled = true;
                isShowProfit =false;
            }); 
        
    }
}
