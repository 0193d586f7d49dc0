/*
 * Shows the player's lifetime statistics, read fresh from the data manager each time. While the
 * panel is open, the six top-bar counters are moved onto the Panel sorting layer so they draw
 * above it. They return to the Default layer when the panel closes or is paused by another panel,
 * and go back up when it resumes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelLifeTimeStats : PanelBase
{
    public Text level;
    public Text experence;
    public Text harvestsDone;
    public Text goldEarned;
    public Text seedsEarned;
    public Text goalCompleted;
    public Text taps;
    public Text diamondEarned;
    public Text giftsOpened;
    public Text hours;
    public Text unlocked;
    public Text shoeboxFound;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelLifeTimeStats;
        // The level widget's button also refreshes the figures, so clicking it while the panel is
        // open updates them in place.
        FarmController.Instance.uILevel.GetComponent<Button>().onClick.AddListener(ShowPlayerInfo);
    }

    internal override void OnEnter()
    {
        base.OnEnter();
        ShowPlayerInfo();
        SetUILayer(SortingLayer.Panel);

        // The panel starts 1000 units above its rest position and eases down in 0.25 s. When that
        // ends, a 20-unit vertical punch plays as a bounce.
        panelSlot.anchoredPosition = new Vector2(0, 1000);
        panelSlot.DOAnchorPos(Vector2.zero, 0.25f).SetEase(Ease.InQuad).Play().OnComplete(
            () => {
                panelSlot.DOPunchAnchorPos(new Vector2(0, 20), 0.25f, 10).Play();
            }
        );
    }

    void ShowPlayerInfo()
    {
        level.text = ManagerBase<ManagerData>.Instance.dataLevel.GetLevel().ToString();
        experence.text = ManagerBase<ManagerData>.Instance.dataLevel.GetLevelCurrent().ToString();
        goalCompleted.text = ManagerBase<ManagerData>.Instance.dataTask.GetGoalCompleted().ToString();
        harvestsDone.text = ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestCount().ToString();
        goldEarned.text = ManagerBase<ManagerData>.Instance.dataInfo.GetAllGoldCount().GoldCountText;
        seedsEarned.text = ManagerBase<ManagerData>.Instance.dataInfo.GetAllSeedCount().GoldCountText;
        taps.text = ManagerBase<ManagerData>.Instance.dataInfo.GetTaps().ToString();
        hours.text = ManagerBase<ManagerData>.Instance.dataInfo.GetPlayerTimeCurrent().ToString();
        diamondEarned.text = ManagerBase<ManagerData>.Instance.dataInfo.GetAllDiamondCount().ToString();
        giftsOpened.text = ManagerBase<ManagerData>.Instance.dataGift.GetAllGiftCount().ToString();
        unlocked.text = ManagerBase<ManagerData>.Instance.dataCrop.GetUnlockCropCount().ToString();
        // A shoebox count of zero shows "N/A" instead of "0". The comparison is done on the string
        // form of the count.
        shoeboxFound.text = ManagerBase<ManagerData>.Instance.dataInfo.GetAllShoeBox().ToString() == "0" ? "N/A" : ManagerBase<ManagerData>.Instance.dataInfo.GetAllShoeBox().ToString();
    }

    internal override void OnClose()
    {
        base.OnClose();
        SetUILayer(SortingLayer.Default);
    }

    internal override void OnPause(PanelType panelType)
    {
        base.OnPause(panelType);
        SetUILayer(SortingLayer.Default);
    }

    internal override void OnResume()
    {
        base.OnResume();
        SetUILayer(SortingLayer.Panel);
    }

    /// <summary>
    /// Sorting layers are named with the enum member's name, so a layer with exactly that name must
    /// exist in the project settings.
    /// </summary>
    void SetUILayer(SortingLayer sortingLayer)
    {
        FarmController.Instance.uIGold.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uISeed.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uICrop.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uILevel.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uIProduce.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uIDiamond.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
    }
}
