/*
 * Shop panel that shows the one tab chosen by the static shopType, which must be set before the
 * panel is entered. While the shop is open it moves the farm HUD canvases onto the Panel sorting
 * layer. It returns them to Default when the shop closes or another panel covers it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelShop : PanelBase {

    public static ShopType shopType;

    public Image[] iconImage;
    public Sprite[] iconSprite;
    public GameObject[] slot;

    internal override void Init()
    {
        base.Init();

        panelType = PanelType.PanelShop;
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        ManagerAudio.Instance.PlaySound(SoundName.ShopOpen);

        ShowShop((int)shopType);

        SetUILayer(SortingLayer.Panel);

        // Slides in from 1000 units above over 0.25 s, then gives a small vertical punch once it
        // lands.
        panelSlot.anchoredPosition = new Vector2(0, 1000);   
        panelSlot.DOAnchorPos(Vector2.zero, 0.25f).SetEase(Ease.InQuad).Play().OnComplete(() => {
            panelSlot.DOPunchAnchorPos(new Vector2(0, 20), 0.25f, 10, 1).Play();     
        });

    }

    internal override void OnClose()
    {
        base.OnClose();

        SetUILayer(SortingLayer.Default);
    }

    internal override void OnPause(PanelType panelType)
    {
        // Opening a box, seed power or lifetime stats panel closes the shop instead of pausing it.
        if (panelType == PanelType.PanelBox || panelType == PanelType.PanelSeedPower || panelType == PanelType.PanelLifeTimeStats)
        {
            ButtonExit();
        }
        else
        {
            base.OnPause(panelType);
            SetUILayer(SortingLayer.Default);
        }
        
    }

    internal override void OnResume()
    {
        base.OnResume();
        SetUILayer(SortingLayer.Panel);
    }

    private void SetUILayer(SortingLayer sortingLayer)
    {
        FarmController.Instance.uIGold.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uISeed.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uICrop.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uILevel.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uIProduce.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
        FarmController.Instance.uIDiamond.GetComponent<Canvas>().sortingLayerName = sortingLayer.ToString();
    }

    public void ShowShop(int shopType)
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);

        for (int i = 0; i < iconImage.Length; i++)
        {
            // Normal sprites sit at iconSprite 0 onward and selected ones five places later, so
            // with shopType 2, icon 2 gets iconSprite[7].
            iconImage[i].sprite = iconSprite[i + (shopType == i ? 5 : 0)];
            iconImage[i].SetNativeSize();
        }
        for (int i = 0; i < slot.Length; i++)
        {
            // Only the chosen slot stays active, and its SlotBase is re-initialised each time the
            // tab is shown.
            slot[i].SetActive(i == shopType);

            if (i == shopType)
            {             
                slot[i].GetComponent<SlotBase>().Init();
            }
        }
    }

    public void ButtonSetting()
    {
        ButtonExit();

        ManagerPanel.Instance.EnterPanel(PanelType.PanelSetting);
    }
}
