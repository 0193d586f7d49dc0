/*
 * Start panel that totals the gold produced by every field holding a Crop and counts the figure up
 * with flying coin effects. It also offers a video-ad option. Init points SystemNotify.OnDoubleAni
 * at DoubleAni. DoubleAni adds each field's produced amount again, then recomputes the total and
 * counts up from the old mantissa to the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelStart : PanelBase
{

    public Text goldText;
    public Button buttonDouble;
    public Button button;

    /// <summary>
    /// Time since the last coin was spawned, summed across tween updates.
    /// </summary>
    private float time;
    private GoldNum goldNum;

    internal override void Init()
    {
        base.Init();
        SystemNotify.OnDoubleAni = DoubleAni;
        panelType = PanelType.PanelStart;
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        // Only one of the two buttons shows: the ad option when a video is ready, otherwise the
        // plain close button.
        buttonDouble.gameObject.SetActive(SystemNotify.isVideoReady);
        button.gameObject.SetActive(!SystemNotify.isVideoReady);

        GetAllProduced(0);

        // Listeners are cleared first so repeated entries do not stack duplicate handlers.
        buttonDouble.onClick.RemoveAllListeners();
        buttonDouble.onClick.AddListener(OnButtonDouble);

        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(ButtonExit);
    }

    public void SetGoldCount(string goldNum,float value)
    {
        // With 0 the text is set at once; otherwise it counts from value to the target mantissa
        // over 2 s.
        float count = value;
        if (count == 0)
        {
            goldText.text = goldNum;
        }
        else
        {
            goldText.text = count.ToString();
            DOTween.To(() => count, x => count = x, new GoldNum(goldNum).goldValue, 2).Play().OnUpdate(()=> {
                  CliamCold();
                // Truncates to two decimals, e.g. 1.237 shows as 1.23, and adds the target's unit
                // name when its unit is above 0.
                string goldCountText = new GoldNum(goldNum).goldUnit != 0 ? ((int)(count * 100) / 100f).ToString() + ((GoldUnit)new GoldNum(goldNum).goldUnit).ToString()
                                                                     : ((int)(count * 100) / 100f).ToString();
                goldText.text = goldCountText;
            });
        }       
    }

    private void CliamCold()
    {
        time += Time.deltaTime;
        // Spawns at most one coin per tween update, once more than 0.08 s has built up.
        if (time > 0.08f)
        {
            time = 0;

            GameObject gold = ManagerPool.Instance.prefab.GetObject(PrefabType.Gold);
            gold.transform.SetParent(goldText.transform.parent);
            gold.transform.localPosition = new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f));
            gold.transform.GetComponent<Canvas>().sortingLayerName = SortingLayer.Panel.ToString();
            gold.transform.localScale = Vector3.zero;
            gold.GetComponent<Canvas>().sortingOrder = 5;

            gold.transform.DOScale(Vector3.one, 0.3f).Play().OnComplete(() => {
                gold.transform.DOMove(FarmController.Instance.uIGold.goldIcon.transform.position, 0.8f).Play().SetEase(Ease.InBack).OnComplete(() => {
                    ManagerAudio.Instance.PlaySound(SoundName.Coin);
                    // Layer and order are set to Effect and 2 before the coin goes back to the
                    // pool.
                    gold.GetComponent<Canvas>().sortingLayerName = SortingLayer.Effect.ToString();
                    gold.GetComponent<Canvas>().sortingOrder = 2;
                    ManagerPool.Instance.prefab.RecycleObject(PrefabType.Gold, gold);
                });
            });
        }

    }

    /// <summary>
    /// value is the starting number for the count-up; 0 shows the total at once.
    /// </summary>
    public void GetAllProduced(float value)
    {
        goldNum = new GoldNum("0");
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            // Only fields whose parent holds a Crop and whose produced gold is above zero are
            // added.
            if (FarmController.Instance.fields[i].transform.parent.GetComponentInChildren<Crop>() != null)
            {
                if (ManagerData.Instance.dataCrop.GetHaveProduced(ManagerData.Instance.dataField.GetFieldCropType(FarmController.Instance.fields[i].fieldIndex)) > new GoldNum("0"))
                {
                    goldNum += ManagerData.Instance.dataCrop.GetHaveProduced(ManagerData.Instance.dataField.GetFieldCropType(FarmController.Instance.fields[i].fieldIndex));
                } 
            }
        }
        if (goldNum != new GoldNum("0"))
        {
            SetGoldCount(goldNum.GoldCountText3, value);
        }
    }

    public void OnButtonDouble()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);

        SystemNotify.videoType = SystemNotify.VideoType.StartVideo;
        SystemPorting.OpenVideoAd();
        // In test mode the watched notification is sent directly with no ad shown.
        if (ManagerData.isTest)
        {
            GameObject.Find("SystemNotify").GetComponent<SystemNotify>().NotifyVideoWatched("0");
        }
        // Swaps to the plain button so the ad option cannot be pressed again on this visit.
        ShowButtonSingle();

    }



    private void ShowButtonSingle()
    {
        buttonDouble.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
    }

    public void DoubleAni()
    {
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            if (FarmController.Instance.fields[i].transform.parent.GetComponentInChildren<Crop>() != null)
            {
                if (ManagerData.Instance.dataCrop.GetHaveProduced(ManagerData.Instance.dataField.GetFieldCropType(FarmController.Instance.fields[i].fieldIndex)) > new GoldNum("0"))
                {
                    GoldNum produced = ManagerData.Instance.dataCrop.GetHaveProduced(ManagerData.Instance.dataField.GetFieldCropType(FarmController.Instance.fields[i].fieldIndex));
                    // Passes each field's current produced amount to AddHaveProduced for the same
                    // crop type.
                    ManagerData.Instance.dataCrop.AddHaveProduced(ManagerData.Instance.dataField.GetFieldCropType(FarmController.Instance.fields[i].fieldIndex), produced);

                    FarmController.Instance.fields[i].transform.parent.GetComponentInChildren<Crop>().aniSlot.ShowGoldCount();
                }
            }
        }
        // goldNum still holds the old total, so its mantissa is the count-up start, e.g. an old
        // 1.5 at unit 1 counts up from 1.5.
        GetAllProduced(goldNum.goldValue);
    }
}
