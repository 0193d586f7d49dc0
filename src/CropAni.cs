/*
 * Runs the production timer and gold claim for one crop on a field. Init takes a pooled Spine
 * animation, adds offline time to the crop's stored timer and decides whether the timer runs.
 * Update advances the stored time on every third frame. With automation, each step turns whole
 * intervals into produced gold; otherwise one produce amount is paid once the interval is reached,
 * and the timer stops until ClaimGold restarts it. ClaimGold pays the produced gold when a flying
 * coin arrives, resets the timer for crops without automation, and may add experience stars or a
 * free box. Timer and produced amounts live in ManagerData's crop data, keyed by crop type.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CropAni : MonoBehaviour
{
    private int fieldIndex;
    internal CropType cropType;
    internal SkeletonGraphic cropAni;

    public Text goldText;
    public Image produceSlider;
    public GameObject produceInfo;

    /// <summary>
    /// Counts claims for the sound cycle in CropJump.
    /// </summary>
    private int audioCount;

    /// <summary>
    /// Pooled guide hand shown on field 0, or null when none is shown.
    /// </summary>
    private GameObject hand;
    private Animator HandAni;

    /// <summary>
    /// Counts production steps in Update; UpdateStartProducing starts from its value.
    /// </summary>
    private int frameCount;
    /// <summary>
    /// When false, the timer stops advancing. A payout without automation sets it false, and
    /// ClaimGold sets it true.
    /// </summary>
    internal bool isProducing;

    public void Init(int index, CropType type)
    {
        audioCount = 0;
        cropType = type;
        fieldIndex = index;
        // A crop without automation whose timer reached its interval was paid before it was left
        // and waits for its claim; it is not paid again.
        isProducing = ManagerBase<ManagerData>.Instance.dataCrop.GetAutomatesProduction(cropType) || ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType) < ManagerBase<ManagerData>.Instance.dataCrop.GetTimeInterval(cropType);
        AddCropAni();
        ShowGoldCount();
        produceInfo.SetActive(true);
        UpdateStartProducing();
        // Only field 0 follows guide changes. ShowGuidTip is also called directly so the hand
        // shows at once.
        if(fieldIndex == 0)
            ManagerBase<ManagerData>.Instance.dataGuid.OnChangeGuid += ShowGuidTip;
        ShowGuidTip();
    }

    private void AddCropAni()
    {
        cropAni = ManagerBase<ManagerPool>.Instance.cropAnis.GetObject(cropType).GetComponent<SkeletonGraphic>();
        cropAni.transform.SetParent(transform);
        // UI children draw in sibling order, so the animation goes first and draws behind the text
        // and slider.
        cropAni.transform.SetAsFirstSibling();
        cropAni.transform.localScale = Vector3.one;
        cropAni.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        cropAni.timeScale = 1f;
        CropAniInit();
    }

    /// <summary>
    /// Plays the harvest effect and may drop a box before the animation goes back to the pool with
    /// a 0.5 s delay. cropAni is null afterwards, so TouchAni must not run until AddCropAni runs
    /// again.
    /// </summary>
    public void RecycleCropAni()
    {
        ClaimGrop();
        AddFreeBox();
        ManagerBase<ManagerPool>.Instance.cropAnis.RecycleObject(cropType, cropAni.gameObject, 0.5f);
        cropAni = null;
    }

    private void CropAniInit()
    {
        // Offline time is added before "create" plays; "standby" then loops after it.
        AddOfflineTime();
        cropAni.AnimationState.SetAnimation(0, "create", false);
        cropAni.AnimationState.AddAnimation(0, "standby", true, 0);
    }

    /// <summary>
    /// The next production step pays for the added seconds, e.g. with automation, interval 10,
    /// timer 3 and offline 25, the timer becomes 28, two payouts are made and about 8 remains.
    /// </summary>
    private void AddOfflineTime()
    {
        float currentTime = ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType) + ManagerBase<ManagerData>.Instance.dataCrop.GetCropOfflineTime(cropType);
        ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, currentTime);
    }

    /// <summary>
    /// At a program start the network time arrives after Init: the time away is added then and
    /// produced at once.
    /// </summary>
    internal void OnNetworkTime()
    {
        AddOfflineTime();
        frameCount = 0;
        UpdateStartProducing();
    }

    public void TouchAni()
    {
        cropAni.AnimationState.SetAnimation(0, "touch", false);
        cropAni.AnimationState.AddAnimation(0, "standby", true, 0);
    }

    /// <summary>
    /// A negative produced amount is clamped to 0 before display, and the text hides while the
    /// amount is 0.
    /// </summary>
    public void ShowGoldCount()
    {
        if (ManagerBase<ManagerData>.Instance.dataCrop.GetHaveProduced(cropType) < new GoldNum("0"))
        {
            ManagerBase<ManagerData>.Instance.dataCrop.SetHaveProduced(cropType, new GoldNum("0"));
        }
        goldText.text = ManagerBase<ManagerData>.Instance.dataCrop.GetHaveProduced(cropType).GoldCountText3;

        goldText.gameObject.SetActive(ManagerBase<ManagerData>.Instance.dataCrop.GetHaveProduced(cropType) > new GoldNum("0"));
    }

    /// <summary>
    /// The hand appears when field 0 has produced gold and the guide task count is 1. Otherwise an
    /// existing hand plays its disappear trigger and returns to the pool after 0.333 s.
    /// </summary>
    public void ShowGuidTip()
    {
        if (ManagerBase<ManagerData>.Instance.dataCrop.GetHaveProduced(cropType) > new GoldNum("0") && ManagerBase<ManagerData>.Instance.dataGuid.GetGuidTaskCount()==1&&fieldIndex==0)
        {
            if (hand == null)
            {
                hand = ManagerBase<ManagerPool>.Instance.prefab.GetObject(PrefabType.GuidTipHand);
                hand.transform.parent = transform;
                hand.transform.localPosition = Vector3.zero;
                hand.transform.localScale = Vector3.one;
                HandAni = hand.GetComponentInChildren<Animator>();
                HandAni.SetTrigger("isHarvest");
            }
        }
        else
        {
            if (hand != null)
            {
                HandAni.SetTrigger("isDisappear");
                ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.GuidTipHand, hand, 0.333f);
                hand = null;
                HandAni = null;
            }
        }
    }

    /// <summary>
    /// Runs one production step at Init without waiting for Update. frameCount is only reset to 0
    /// in ClaimGold and OnNetworkTime, so the step runs only when it is a multiple of 3.
    /// </summary>
    private void UpdateStartProducing()
    {
        // Works on a copy that is incremented in the body, so the loop runs at most once.
        int tempFrameCount = frameCount;
        while (isProducing&&tempFrameCount%3==0)
        {
            tempFrameCount++;
            float timeInterval = ManagerBase<ManagerData>.Instance.dataCrop.GetTimeInterval(cropType);
            float timeCurrent = ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType);
            if (timeInterval < 0.5f)
            {
                ProducingFast(timeCurrent, timeInterval);
            }
            else
            {
                ProducingSlow(timeCurrent, timeInterval);
            }
        }
    }

    private void Update()
    {
        // Each step adds only this frame's deltaTime, so the stored timer advances by about a
        // third of elapsed real time.
        if (isProducing&&Time.frameCount % 3 == 0)
        {
            frameCount++;
            float timeInterval = ManagerBase<ManagerData>.Instance.dataCrop.GetTimeInterval(cropType);
            float timeCurrent = ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType);
            // Intervals below 0.5 s use the fast path, which keeps the slider full instead of
            // showing progress.
            if (timeInterval < 0.5f)
            {
                //快的paoshui
                ProducingFast(timeCurrent, timeInterval);
            }
            else
            {
                //慢的paoshui
                ProducingSlow(timeCurrent, timeInterval);
            }
        }
        // Runs every frame, even when not producing, so the offline timestamp stays current once
        // the network time is known.
        if (ManagerTime.Instance.isNetworkTimeReady)
            ManagerBase<ManagerData>.Instance.dataCrop.SetCropOfflineTime(cropType);
    }

    /// <summary>
    /// Same timing and payout as ProducingSlow, with the slider pinned full.
    /// </summary>
    private void ProducingFast(float timeCurrent, float timeInterval)
    {
        produceSlider.fillAmount = 1;
        ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, timeCurrent + Time.deltaTime);
        if (ManagerBase<ManagerData>.Instance.dataCrop.GetAutomatesProduction(cropType))
        {
            // Counts whole elapsed intervals, e.g. timer 1.05 with interval 0.3 gives 3 payouts
            // and leaves about 0.15.
            int payoutCount = (int)(ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType) / timeInterval);
            // A timer at least one interval below zero gives a negative count; the timer is then
            // zeroed and a single payout is forced.
            if (payoutCount < 0.0f)
            {
                ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, 0f);
                payoutCount = 1;
            }

            ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType) - timeInterval * payoutCount);
            ManagerBase<ManagerData>.Instance.dataCrop.AddHaveProduced(cropType, ManagerBase<ManagerData>.Instance.dataCrop.GetProduce(cropType) * payoutCount);
            ShowGoldCount();
        }
        else
        {
            // Without automation only one produce amount is paid, however many intervals have
            // passed. The surplus stays in the timer until ClaimGold zeroes it.
            if (ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType) >= timeInterval)
            {
                isProducing = false;
                ManagerBase<ManagerData>.Instance.dataCrop.AddHaveProduced(cropType, ManagerBase<ManagerData>.Instance.dataCrop.GetProduce(cropType));
                ShowGoldCount();
            }
        }
    }
    private void ProducingSlow(float timeCurrent, float timeInterval)
    {
        // Uses the time before this frame's delta; values above 1 after offline time are clamped
        // by fillAmount.
        produceSlider.fillAmount = (timeCurrent) / timeInterval;
        ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, timeCurrent + Time.deltaTime);

        if (ManagerBase<ManagerData>.Instance.dataCrop.GetAutomatesProduction(cropType))
        {
            int payoutCount = (int)(ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType) / timeInterval);

            if (payoutCount < 0.0f)
            {
                ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, 0f);
                payoutCount = 1;
            }

            ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType) - timeInterval * payoutCount);
            ManagerBase<ManagerData>.Instance.dataCrop.AddHaveProduced(cropType, ManagerBase<ManagerData>.Instance.dataCrop.GetProduce(cropType) * payoutCount);
            ShowGoldCount();
        }
        else
        {
            if (ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType) >= timeInterval)
            {
                isProducing = false;
                ManagerBase<ManagerData>.Instance.dataCrop.AddHaveProduced(cropType, ManagerBase<ManagerData>.Instance.dataCrop.GetProduce(cropType));
                ShowGoldCount();
            }
        }
    }

    /// <summary>
    /// Reads the produced amount, clears it at once and restarts production. The amount is added to
    /// gold only when the coin tween completes, 1 s later.
    /// </summary>
    public void ClaimGold()
    {
        AddFreeBox();
        ClaimExprence();
        CropJump();
        TouchAni();
        frameCount = 0;
        isProducing = true;

        GoldNum goldCount=ManagerBase<ManagerData>.Instance.dataCrop.GetHaveProduced(cropType);

        // Both branches subtract the full produced amount; only the timer reset differs.
        if (ManagerBase<ManagerData>.Instance.dataCrop.GetAutomatesProduction(cropType))
        {
            ManagerBase<ManagerData>.Instance.dataCrop.ReduceHaveProduced(cropType, goldCount);
        }
        else
        {
            ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, 0);
            ManagerBase<ManagerData>.Instance.dataCrop.ReduceHaveProduced(cropType, goldCount);
        }

        ShowGoldCount();

        GameObject goldEffect = ManagerBase<ManagerPool>.Instance.prefab.GetObject(PrefabType.Gold);
        goldEffect.transform.SetParent(transform);
        goldEffect.transform.localScale = Vector3.one * 1.1f;
        goldEffect.GetComponent<Image>().color = Color.white;
        goldEffect.transform.position = goldText.transform.position;

        // The coin flies to the sun icon while the sun bonus is active, otherwise to the gold
        // icon. The gold icon pulses only in the second case.
        goldEffect.transform.DOMove(FarmController.Instance.isSunBonus? FarmController.Instance.uIIconSun.transform.position:FarmController.Instance.uIGold.goldIcon.position,1.0f).Play().SetEase(Ease.InBack).OnComplete(() => {
            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.Coin);
            ManagerBase<ManagerData>.Instance.dataGold.AddGoldCount(goldCount);
            ManagerBase<ManagerData>.Instance.dataInfo.AddAllGoldCount(goldCount);
            FarmController.Instance.uIGold.goldIcon.GetComponent<Image>().transform.localScale = Vector3.one;
            if (!FarmController.Instance.isSunBonus)
            {
                FarmController.Instance.uIGold.goldIcon.GetComponent<Image>().transform.DOScale(1.1f, 0.1f).Play().SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
            }
            ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.Gold, goldEffect);
        });
    }

    public void CropJump()
    {
        //隔3个播音效
        audioCount++;
        // audioCount cycles 1, 2, 3, 0, so the claim sound plays on one claim in four and the
        // collect sound on the rest.
        if (audioCount > 3)
            audioCount = 0;
        ManagerAudio.Instance.PlaySound(audioCount == 3?SoundName.CliamGoldCrop:SoundName.Collect);

        GameObject cropSingle = ManagerBase<ManagerPool>.Instance.prefab.GetObject(PrefabType.CropSingle);
        cropSingle.GetComponent<Image>().enabled = true;

        cropSingle.GetComponent<CropSingle>().Init((int)cropType);
        cropSingle.transform.SetParent(this.transform);
        cropSingle.transform.localScale = Vector3.one * 0.8f;
        cropSingle.transform.localPosition = Vector3.zero;

        cropSingle.transform.DOLocalRotate(new Vector3(0,0,UnityEngine.Random.Range(20,-180)), 0.8f, RotateMode.Fast).Play();

        cropSingle.transform.DOLocalJump(
                new Vector3(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(-50f, 90f)),
                200,
                0,
                0.8f,
                false).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    cropSingle.GetComponent<Image>().enabled = false;
                    if(cropSingle.GetComponentInChildren<ParticleSystem>() != null)
                    {
                        cropSingle.GetComponentInChildren<ParticleSystem>().Play();
                    }
                    else
                    {
                        print("ParticleSystem==null");
                    }

                    ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.CropSingle, cropSingle, 2.0f);
                });

    }

    /// <summary>
    /// A crop sprite flies to the truck in 0.5 s, is recycled, and the truck's harvest animation
    /// starts.
    /// </summary>
    public void ClaimGrop()
    {
        ManagerAudio.Instance.PlaySound(SoundName.HarvestCrop);
        GameObject crop = ManagerBase<ManagerPool>.Instance.prefab.GetObject(PrefabType.CropSingle);

        crop.GetComponent<CropSingle>().Init((int)cropType);
        crop.GetComponent<Image>().enabled = true;
        crop.transform.SetParent(transform);
        crop.transform.localPosition = Vector3.zero;
        crop.transform.localScale = Vector3.one;

        crop.transform.DOMove(FarmController.Instance.truck.transform.position, 0.5f).Play().SetEase(Ease.Linear).OnComplete(() => {
            ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.CropSingle, crop);
            FarmController.Instance.truck.SetHarvestAni();
        });
    }

    public void ClaimExprence()
    {
        // The integer Range(0, 20) has 20 values, so stars appear on one claim in 20.
        if (UnityEngine.Random.Range(0, 20) == 0)
        {
            StartCoroutine(ShowExprence());
        }
    }

    /// <summary>
    /// Spawns five stars 0.08 s apart, each flying to the level icon. The 10 level points are added
    /// right after the loop, before the stars arrive.
    /// </summary>
    private IEnumerator ShowExprence()
    {
        for (int i = 0; i < 5; i ++)
        {
            yield return new WaitForSeconds(0.08f);
            GameObject starEffect = ManagerBase<ManagerPool>.Instance.prefab.GetObject(PrefabType.Star);
            starEffect.transform.SetParent(transform);
            starEffect.transform.localPosition = new Vector3(UnityEngine.Random.Range(-90, 90), UnityEngine.Random.Range(-50, 50), 0);
            starEffect.transform.localScale = Vector3.zero;
            starEffect.GetComponent<Image>().color = Color.white;
            starEffect.transform.DOScale(Vector3.one * 0.6f, 0.1f).Play().OnComplete(() => {
                starEffect.transform.DOMove(FarmController.Instance.uILevel.levelIcon.position, 0.8f).Play().SetEase(Ease.Linear).OnComplete(() => {
                    FarmController.Instance.uILevel.levelIcon.GetComponent<Image>().transform.localScale = Vector3.one;
                    FarmController.Instance.uILevel.levelIcon.GetComponent<Image>().transform.DOScale(1.1f, 0.1f).Play().SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
                    ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.Star, starEffect);
                    ManagerAudio.Instance.PlaySound(SoundName.Star);
                });
            });
        }

        ManagerBase<ManagerData>.Instance.dataLevel.AddLevelCurrent(10);
    }

    public void AddFreeBox()
    {
        // Needs at least 9 unlocked crops, then a 1 in 200 chance. The box count rises only when
        // the box reaches its icon.
        if (ManagerBase<ManagerData>.Instance.dataCrop.GetUnlockCropCount() >= 9 && UnityEngine.Random.Range(0, 200) == 0)
        {
            ManagerAudio.Instance.PlaySound(SoundName.FindBox);
            GameObject box = ManagerBase<ManagerPool>.Instance.prefab.GetObject(PrefabType.Box);
            box.transform.SetParent(transform);
            box.transform.localPosition = Vector3.zero;
            box.transform.localScale = Vector3.one;
            box.transform.DOPunchPosition(box.transform.position + Vector3.down * 20, 1, 5).Play().OnComplete(() => {
                box.transform.DOMove(FarmController.Instance.uIIconBox.transform.position, 0.8f).SetEase(Ease.Linear).Play().OnComplete(() => {
                    ManagerBase<ManagerData>.Instance.dataGoods.ChangeFreeBoxCount(1);
                    FarmController.Instance.uITip.AddTip(TipType.AddBox, CropType.Crop1, "1");
                    ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.Box, box);
                });
            });
        }
    }
}
