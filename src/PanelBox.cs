/*
 * Box panel that shows one of two tab views. While it is on top, it raises six farm top-bar
 * canvases into the Panel sorting layer so they stay visible above it. Entering slides the panel
 * down from 1000 units above and adds a small bounce. Pausing, resuming and closing move those
 * bars between the Panel and Default layers. Callers set the static index before opening to pick
 * the first tab.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PanelBox : PanelBase
{
    /// <summary>
    /// Tab shown when the panel enters; it is read in OnEnter and is not written back when the user
    /// switches tabs.
    /// </summary>
    public static int index;
    public Image[] iconImage;
    public Sprite[] iconSprite;
    public GameObject[] slot;
    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelBox;
    }
    internal override void OnEnter()
    {
        base.OnEnter();
        // ShowSlot also plays the click sound, so opening the panel plays it as well.
        ShowSlot(index);
        SetUILayer(SortingLayer.Panel);
        panelSlot.anchoredPosition = new Vector2(0, 1000);
        panelSlot.DOAnchorPos(Vector2.zero, 0.25f).SetEase(Ease.OutBack).Play().OnComplete(() =>
        {
            panelSlot.DOPunchAnchorPos(new Vector2(0, 20), 0.25f, 10, 1).Play();
        });

    }
    internal override void OnClose()
    {
        base.OnClose();
        SetUILayer(SortingLayer.Default);
    }
    /// <summary>
    /// Another box panel coming over closes this one; anything else pauses it and
    /// lowers the top bars.
    /// </summary>
    internal override void OnPause(PanelType panelType)
    {
        if (panelType == PanelType.PanelBox)
        {
            ButtonExit();
        }
        else
        {
            // Any other panel on top sends the bars back to Default so they do not draw over it.
            base.OnPause(panelType);
            SetUILayer(SortingLayer.Default);
        }
    }
    internal override void OnResume()
    {
        base.OnResume();
        SetUILayer(SortingLayer.Panel);
    }

    void SetUILayer(SortingLayer sortingLayer)
    {
        // Layer names come from the enum member names, so each SortingLayer member must match a
        // project sorting layer by exact spelling.
        FarmController.Instance.uIGold.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uISeed.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uICrop.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uILevel.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uIProduce.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uIDiamond.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
    }
    public void ShowSlot(int slotIndex)
    {
        ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
        for (int i = 0; i < iconImage.Length; i++)
        {
            // iconSprite holds the unselected sprites first and the selected ones two places
            // later. With two icons and slotIndex 1, icon 0 gets sprite 0 and icon 1 gets sprite
            // 3.
            iconImage[i].sprite = iconSprite[i + (slotIndex == i ? 2 : 0)];
            iconImage[i].SetNativeSize();
        }
        // Index 0 shows slot 0 alone; any other index shows slots 1 and 2 together. Each shown
        // slot is re-initialised after activation.
        if (slotIndex == 0)
        {
            slot[slotIndex].SetActive(true);
            slot[slotIndex].GetComponent<SlotBase>().Init();
            slot[1].SetActive(false);
            slot[2].SetActive(false);
        }
        else
        {
            slot[1].SetActive(true);
            slot[2].SetActive(true);
            slot[0].SetActive(false);
            slot[0].SetActive(false);
            slot[1].GetComponent<SlotBase>().Init();
            slot[2].GetComponent<SlotBase>().Init();
        }
    }
}
