/*
 * Lets the player unlock and choose farm scenes. It shows a lock overlay and gold and seed prices
 * per scene, and charges both currencies to unlock one. Selecting a scene writes the static farm
 * index and highlights its slot. Selecting the scene that is already current reloads the Farm
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelScene : PanelBase
{
    public GameObject[] lockGo;
    public Text[] goldPrice;
    public Text[] seedPrice;

    public Image[] slotImage;
    public Sprite[] slotSprite;
    public Text[] nameText;
    public Color[] textColor;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelScene;
    }

    internal override void OnEnter()
    {
        base.OnEnter();
        ShowLock();
        ShowPrice();
        SelectSceneDontLoad(FarmController.farmIndex);
    }

    /// <summary>
    /// A scene's lock object is hidden once the scene data marks that index unlocked.
    /// </summary>
    void ShowLock()
    {
        for (int i = 0; i < lockGo.Length; i++)
        {
            lockGo[i].SetActive(!ManagerBase<ManagerData>.Instance.dataScene.GetSceneUnlock(i));
        }
    }

    /// <summary>
    /// A price row whose value is zero has its parent hidden, so a scene that costs only seeds
    /// shows no gold row.
    /// </summary>
    void ShowPrice()
    {
        for (int i = 0; i < goldPrice.Length; i++)
        {
            goldPrice[i].text = ManagerBase<ManagerData>.Instance.dataScene.priceGold[i].GoldCountText;
            goldPrice[i].transform.parent.gameObject.SetActive(ManagerBase<ManagerData>.Instance.dataScene.priceGold[i].goldValue > 0);
        }

        for (int i = 0; i < seedPrice.Length; i++)
        {
            seedPrice[i].text = ManagerBase<ManagerData>.Instance.dataScene.priceSeed[i].GoldCountText;
            seedPrice[i].transform.parent.gameObject.SetActive(ManagerBase<ManagerData>.Instance.dataScene.priceSeed[i].goldValue > 0);
        }
    }

    /// <summary>
    /// Both gold and seed balances must meet the price before either is taken. If only one is
    /// enough, nothing changes and no message is shown.
    /// </summary>
    public void ButtonUnlock(int index)
    {
        if (ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount() >= ManagerBase<ManagerData>.Instance.dataScene.priceGold[index] &&
            ManagerBase<ManagerData>.Instance.dataSeed.GetSeedCount() >= ManagerBase<ManagerData>.Instance.dataScene.priceSeed[index])
        {
            ManagerBase<ManagerData>.Instance.dataGold.ReduceGoldCount(ManagerBase<ManagerData>.Instance.dataScene.priceGold[index]);
            ManagerBase<ManagerData>.Instance.dataSeed.ReduceSeedCount(ManagerBase<ManagerData>.Instance.dataScene.priceSeed[index]);
            ManagerBase<ManagerData>.Instance.dataScene.SetSceneUnlock(index, true);
            ShowLock();
            ShowPrice();
        }
    }

    /// <summary>
    /// Unlocks every piece, at stage 0, of every crop in every field's plant list for the given
    /// scene.
    /// </summary>
    void UnLockCrop(int index)
    {
        for (int i = 0; i < ManagerBase<ManagerData>.Instance.dataField.canPlantList[index].Count; i++)
        {
            for (int j = 0; j < ManagerBase<ManagerData>.Instance.dataField.canPlantList[index][i].Count; j++)
            {
                for (int k = 0, length = ManagerBase<ManagerData>.Instance.dataCrop.GetPieceCount(ManagerBase<ManagerData>.Instance.dataField.canPlantList[index][i][j]); k < length; k++)
                {
                    ManagerBase<ManagerData>.Instance.dataCrop.SetCorpUnlock(ManagerBase<ManagerData>.Instance.dataField.canPlantList[index][i][j], k, 0, true);
                }
            }
        }
    }

    /// <summary>
    /// A second tap on the current scene reloads the Farm scene. A tap on any other scene only
    /// records and highlights it.
    /// </summary>
    public void SelectScene(int index)
    {
        if (FarmController.farmIndex == index)
        {
            ManagerBase<ManagerScene>.Instance.LoadScene(SceneName.Farm, 0);
        }
        SelectSceneDontLoad(index);
    }

    /// <summary>
    /// Element 1 of the sprite and colour arrays marks the selected slot and element 0 marks the
    /// rest. The static index is written before the slots are redrawn.
    /// </summary>
    public void SelectSceneDontLoad(int index)
    {
        FarmController.farmIndex = index;

        for (int i = 0; i < slotImage.Length; i++)
        {
            slotImage[i].sprite = slotSprite[i == index ? 1 : 0];
            nameText[i].color = textColor[i == index ? 1 : 0];
        }
    }
}
