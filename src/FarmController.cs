/*
 * Runs one farm scene. Init sets the static Instance, numbers the child fields into a global index
 * range, and then opens one of three things: the seed-harvest panel with the truck, the start
 * panel, or a wait for network time. Each frame, Update handles the Android back key and turns a
 * held, moving pointer into raycasts against fields, which either tap crops during harvest or
 * claim their produced gold. StartHarvest and SunBonus are timed modes that hide UI, lock planting
 * through ChangecanPlant, and restore state from coroutines. Init must run before anything reads
 * Instance.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FarmController : MonoBehaviour
{
    /// <summary>
    /// Selects the farm; Init offsets every field index by nine per farm.
    /// </summary>
    internal static int farmIndex;
    internal static FarmController Instance;
    internal Field[] fields;
    /// <summary>
    /// When true, the next Init opens the seed-harvest panel and the truck, then clears the flag,
    /// so this happens once.
    /// </summary>
    internal static bool showSeedPower = false;
    internal UIBG uIBG;
    internal UITip uITip;
    internal UIGold uIGold;
    internal UISeed uISeed;
    internal UICrop uICrop;
    internal UILevel uILevel;
    internal UIProduce uIProduce;
    internal UIDiamond uIDiamond;
    internal UICropAddCount uICropAddCount;
    internal UIIconHarvest uIIconHarvest;
    internal UIIconDaily uIIconDaily;
    internal UIIconBox uIIconBox;
    internal UIIconShop uIIconShop;
    internal UIIconTask uIIconTask;
    internal UIIconSun uIIconSun;
    internal UIIconRain uIIconRain;
    internal UIIconMan uIIconMan;
    internal UIIconScene uIIconScene;
    internal IconAd uiIconAD;
    internal UIGuidPos uiIconGuidPos;

    /// <summary>
    /// Raised by ChangecanPlant after every field's isClick is set; each Field subscribes
    /// ShowFieldState here to redraw itself.
    /// </summary>
    public Action OnChangecanPlant;
    Ray ray;
    /// <summary>
    /// Gates drag collection in Update; it stays false until Init has run.
    /// </summary>
    internal bool canCollectGold=false;
    internal bool isCollectingGlod = false;
    /// <summary>
    /// Holds the pointer position from the previous frame of a drag. It is reset to zero on
    /// release, so the first frame of the next drag is measured from the origin and usually passes
    /// the 3.5 check.
    /// </summary>
    private Vector3 lastInputPosition;
    float inputDistance;
    /// <summary>
    /// Chooses what a drag over a crop does: true taps it toward removal, false claims its gold.
    /// </summary>
    bool isHarvest;
    internal GameObject particleHarvest = null;
    /// <summary>
    /// Collects the crop types removed during the current harvest, filled by Field.RecycleCrop;
    /// each StartHarvest creates a new list.
    /// </summary>
    internal List<CropType> harvestCrop;
    public bool isSunBonus = false;
    /// <summary>
    /// Running total of produced amounts claimed by drags while the sun bonus is active.
    /// </summary>
    internal GoldNum sunPorfit;
    public Action<string> OnCollectSunnyCoin;
    internal Truck truck;

    internal void Init()
    {
        Instance = this;
        fields = GetComponentsInChildren<Field>();
        ChangecanPlant(true);
        for (int i = 0; i < fields.Length; i++)
        {
            // Indices never overlap between farms: with farmIndex 2, field 4 gets 4 + 18 = 22.
            fields[i].fieldIndex = i + farmIndex * 9;
            fields[i].Init();
            // Each field's parent is moved to the front in turn, so after the loop the parents sit
            // in reverse field order.
            fields[i].transform.parent.SetAsFirstSibling();
        }
        ShowGuidTask();
        canCollectGold = true;
        isCollectingGlod = false;
        if (showSeedPower)
        {
            showSeedPower = false;
            ManagerPanel.Instance.EnterPanel(PanelType.PanelHarvestSeed);
            ShowTruck();
            truck.SeedTruck();
        } else if (ManagerTime.Instance.isNetworkTimeReady) {
            ShowPanelStart();
        } else {
            // At a program start the time away is known only when the network time arrives: the
            // crops produce it then, and the start panel shows what waits.
            ManagerTime.Instance.notifyNetworkTime = () => {
                foreach (Crop crop in GetComponentsInChildren<Crop>()) crop.aniSlot.OnNetworkTime();
                ShowPanelStart();
            };
        }
        // ShowLadyBird follows later multiplier changes and runs now for the current value.
        ManagerData.Instance.dataSeed.OnChangeHavestSeedCountMutiple += ShowLadyBird;
        ShowLadyBird();
    }

    public void ShowGuidTask() {
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount()< DataGuid.GuidTask) {
            GameObject go = ManagerPool.Instance.prefab.GetObject(PrefabType.Guid);
            go.transform.SetParent(transform.Find("GuidTaskPos").transform);
            go.GetComponent<Guid>().Init();
        }
    }

    public void ChangecanPlant(bool isClick)
    {
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].isClick = isClick;
        }
        if (OnChangecanPlant != null)
        {
            OnChangecanPlant();
        }
    }

    private void Update()
    {

        // The back key closes the top panel if any panel is open, and otherwise offers to exit.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (ManagerPanel.Instance.openedPanelList.Count > 0)
                {
                    ManagerPanel.Instance.ExitPanel();
                }
                else
                {
                    ManagerPanel.Instance.EnterPanel(PanelType.PanelExit);
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            isCollectingGlod = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isCollectingGlod = false;
            lastInputPosition = Vector3.zero;
        }
        if (isCollectingGlod && canCollectGold)
        {
            // The distance is in screen pixels. A crop is acted on only when the pointer moved
            // more than 3.5 since the last frame, so a still finger does not fire every frame.
            inputDistance = Vector3.Distance(lastInputPosition,Input.mousePosition);
            lastInputPosition = Input.mousePosition;
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                Field field = hit.transform.GetComponent<Field>();
                if (field != null && field.crop != null )
                {
                    if (inputDistance>3.5f)
                    {
                        if (!field.crop.isAni)
                        {
                            if (isHarvest)
                            {
                                field.RecycleCrop();
                            }
                            else
                            {
                                // Gold is claimed only when the crop has produced more than zero.
                                // During the sun bonus the amount is added to sunPorfit before
                                // ClaimGold runs.
                                if (ManagerData.Instance.dataCrop.GetHaveProduced(field.crop.cropType) > new GoldNum("0"))
                                {
                                    if (isSunBonus)
                                    {
                                        sunPorfit += ManagerData.Instance.dataCrop.GetHaveProduced(field.crop.cropType);
                                    }
                                    field.crop.aniSlot.ClaimGold();
                                    ManagerData.Instance.dataInfo.AddTaps();
                                }
                            }
                        }            
                    }
                }
            }
        }
        ManagerData.Instance.dataInfo.AddPlayerTimeCurrent(Time.deltaTime);

    }

    /// <summary>
    /// Passes its argument straight through: false hides and true shows each listed widget.
    /// uIIconMan and the ladybird are not in the list, so SunBonus handles them itself.
    /// </summary>
    private void HideUI(bool show)
    {
        uIGold.Show(show);
        uISeed.Show(show);
        uICrop.Show(show);
        uILevel.Show(show);
        uIProduce.Show(show);
        uIDiamond.Show(show);
        uICropAddCount.Show(show);
        uIIconHarvest.Show(show);
        uIIconDaily.Show(show);
        uIIconBox.Show(show);
        uIIconShop.Show(show);
        uIIconSun.Show(show);
        uIIconRain.Show(show);
        uIIconScene.Show(show);
        uIIconTask.Show(show);
        uiIconGuidPos.Show(show);
        uiIconAD.Show(show);
    }

    /// <summary>
    /// Enters harvest mode. Drags now tap crops instead of claiming gold, planting is locked, each
    /// field resets its tap count and stops producing, and HaveHarvested waits until no crop is
    /// left.
    /// </summary>
    public void StartHarvest()
    {
        particleHarvest = ManagerPool.Instance.prefab.GetObject(PrefabType.ParticleHarvest);
        particleHarvest.transform.SetParent(transform);
        particleHarvest.transform.localPosition = Vector3.zero;
        HideUI(false);
        isHarvest = true;
        ChangecanPlant(false);
        uIIconHarvest.ShowHavestTip(true);
        harvestCrop = new List<CropType>();
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].ReadyToHarvest();
        }
        StartCoroutine(HaveHarvested());
    }

    /// <summary>
    /// Polls HarvestDone every frame until all fields are empty, then waits 0.8 seconds before
    /// leaving harvest mode and opening the harvest-end panel.
    /// </summary>
    IEnumerator HaveHarvested()
    {
        yield return new WaitUntil(HarvestDone);
        yield return new WaitForSeconds(0.8f);
        isHarvest = false;
        uIIconHarvest.ShowHavestTip(false);
        uIIconHarvest.RecycleHand();
        ManagerAudio.Instance.PlaySound(SoundName.HarvestEnd);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelHarvestEnd);
    }

    bool HarvestDone()
    {
        for (int i = 0; i < fields.Length; i++)
        {
            if (fields[i].crop != null)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Starts a 20-second bonus. It hides the UI, calls SetSunProfit(2), and passes each planted
    /// crop's produced amount back to AddHaveProduced, then shows the count and speeds that crop's
    /// animation threefold.
    /// </summary>
    public void SunBonus()
    {
        isSunBonus = true;
        sunPorfit= new GoldNum("0");
        uIGold.Show(false);
        uISeed.Show(false);
        uICrop.Show(false);
        uILevel.Show(false);
        uIProduce.Show(false);
        uIDiamond.Show(false);
        uICropAddCount.Show(false);
        uIIconHarvest.Show(false);
        uIIconDaily.Show(false);
        uIIconBox.Show(false);
        uIIconShop.Show(false);
        uIIconRain.Show(false);
        uIIconScene.Show(false);
        uiIconGuidPos.Show(false);
        uIIconTask.Show(false);
        uIIconMan.Show(false);
        uiIconAD.Show(false);

        if (ladyBird!=null) {
            ladyBird.GetComponent<UIIconLadyBird>().Show(false);
        }

        ManagerData.Instance.dataCrop.SetSunProfit(2);
        for (int i = 0; i < fields.Length; i++)
        {
            if (fields[i].crop!=null)
            {
                CropType cropType= fields[i].crop.cropType;
                ManagerData.Instance.dataCrop.AddHaveProduced(cropType, ManagerData.Instance.dataCrop.GetHaveProduced(cropType));
                fields[i].crop.aniSlot.ShowGoldCount();
                fields[i].crop.aniSlot.cropAni.timeScale = 3f;
            }
        }
        uIIconSun.ShowTip();
        StartCoroutine(SunBonusEnd());
    }

    /// <summary>
    /// Locks planting for 20 seconds, then reports the total, undoes the profit and speed changes,
    /// and brings the UI back after 4 more seconds.
    /// </summary>
    IEnumerator SunBonusEnd()
    {
        ChangecanPlant(false);
        uIBG.Showbg(true);
        yield return new WaitForSeconds(20f);
        isSunBonus = false;
        // What the swipes collected during the bonus.
        if (OnCollectSunnyCoin != null) {
            OnCollectSunnyCoin(sunPorfit.GoldCountText);
        }
        ChangecanPlant(true);
        ManagerData.Instance.dataCrop.SetSunProfit(0);
        for (int i = 0; i < fields.Length; i++)
        {
            if (fields[i].crop != null)
            {
                fields[i].crop.aniSlot.cropAni.timeScale =1f;
            }
        }
        yield return new WaitForSeconds(4f);
        uIBG.Showbg(false);
        HideUI(true);
        uIIconMan.Show(true);
        if (ladyBird != null)
        {
            ladyBird.GetComponent<UIIconLadyBird>().Show(true);
        }
    }

    /// <summary>
    /// Opens the start panel once, on the first crop that has produced more than zero; with no
    /// crops, nothing opens.
    /// </summary>
    void ShowPanelStart() {
        Crop[] crops = GetComponentsInChildren<Crop>();
        if (crops.Length>0)
        {
            for (int i = 0; i < crops.Length; i++)
            {
                if (ManagerData.Instance.dataCrop.GetHaveProduced(crops[i].cropType) > new GoldNum("0")) {
                    ManagerPanel.Instance.EnterPanel(PanelType.PanelStart);
                    break;
                }
            }
        }  
    }

    public void ShowTruck() {
        GameObject go = ManagerPool.Instance.prefab.GetObject(PrefabType.Truck);
        go.transform.SetParent(transform.Find("Icon").transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(-400,-260);
        truck = go.GetComponent<Truck>();
        truck.Init();
    }

    private GameObject ladyBird;
    public void ShowLadyBird() {
        // The ladybird marker only appears when the seed multiplier is above 1. A pooled object is
        // taken only when none is held.
        if (ManagerData.Instance.dataSeed.GetHarvestSeedCountMultiple()>1) {
            if (ladyBird == null)
                ladyBird = ManagerPool.Instance.prefab.GetObject(PrefabType.LadyBird);
            // Reparenting, scaling and Init repeat on every call while the multiplier is above 1,
            // even when a marker is already held.
            ladyBird.transform.SetParent(transform);
            ladyBird.transform.localScale = Vector3.one*0.7f;
            ladyBird.GetComponent<UIIconLadyBird>().Init();
        }
        else {
            if (ladyBird != null)
            {
                ManagerPool.Instance.prefab.RecycleObject(PrefabType.LadyBird, ladyBird);
                ladyBird = null;
            }
        }
    }
}
