/*
 * Shows the crops that can be planted in the chosen field as pooled crop cards, and plants the
 * crop the player picks. The static field index is set before the panel opens. The farm index and
 * field index, wrapped by the field count, select the list of allowed crops. Cards made on entry
 * are kept in parallel lists so they can be returned to the pool on close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSelectCrop : PanelBase
{
    public Transform cropSlot;
    List<GameObject> cropList;
    List<PrefabType> cropTypeList;

    /// <summary>
    /// The field being planted. It is reduced modulo the field count to read the plant list and
    /// modulo 9 to reach the field object. The raw value indexes the unlock price.
    /// </summary>
    public static int fieldIndex;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelSelectCrop;
    }

    internal override void OnEnter()
    {
        base.OnEnter();
        ShowCrop();
    }

    void ShowCrop()
    {
        cropList = new List<GameObject>();
        cropTypeList = new List<PrefabType>();

       
        int fieldCount = FarmController.Instance.fields.Length;

        // Every piece of the list's first crop is unlocked at stage 0 on each entry, so that crop
        // can always be planted.
        for (int i = 0, pieceCount = ManagerBase<ManagerData>.Instance.dataCrop.GetPieceCount(ManagerBase<ManagerData>.Instance.dataField.canPlantList[FarmController.farmIndex][fieldIndex % fieldCount][0]); i < pieceCount; i++)
        {
            ManagerBase<ManagerData>.Instance.dataCrop.SetCorpUnlock(ManagerBase<ManagerData>.Instance.dataField.canPlantList[FarmController.farmIndex][fieldIndex % fieldCount][0], i, 0, true);
        }
            
        for (int i = 0; i < ManagerBase<ManagerData>.Instance.dataField.canPlantList[FarmController.farmIndex][fieldIndex % fieldCount].Count; i++)
        {
            CropType cropType = ManagerBase<ManagerData>.Instance.dataField.canPlantList[FarmController.farmIndex][fieldIndex % fieldCount][i];
            int cropNum = ManagerBase<ManagerData>.Instance.dataCrop.GetPieceCount(cropType);
            PrefabType prefabType = PrefabType.CropSlot;
            GameObject cropImage = ManagerBase<ManagerPool>.Instance.prefab.GetObject(prefabType);
            cropImage.transform.SetParent(cropSlot);
            cropImage.transform.localScale = Vector3.one;
            cropImage.GetComponent<CropInfo>().Init(cropType,true);
            cropList.Add(cropImage);
            cropTypeList.Add(prefabType);
        }

        // Fewer than 6 crops use a grid with 3 fixed columns and 100-unit gaps. With 6 or more,
        // the grid switches to 2 fixed rows with 30-unit gaps.
        if (cropList.Count < 6)
        {
            cropSlot.GetComponent<GridLayoutGroup>().spacing = new Vector2(100, 50);
            cropSlot.GetComponent<GridLayoutGroup>().constraintCount = 3;
            cropSlot.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        }
        else
        {
            cropSlot.GetComponent<GridLayoutGroup>().spacing = new Vector2(30, 50);
            cropSlot.GetComponent<GridLayoutGroup>().constraintCount = 2;
            cropSlot.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedRowCount;
        }
    }

    internal override void OnClose()
    {
        base.OnClose();
        // The lists are built anew on every entry, so this returns only the cards made on the most
        // recent entry.
        for (int i = 0; i < cropList.Count; i++)
        {
            ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(cropTypeList[i], cropList[i]);
        }
    }

    public void AddCrop(CropType cropType)
    {
        // The panel is closed before the crop is planted. The field's planting price, looked up by
        // the raw field index, is then taken from gold.
        ManagerBase<ManagerPanel>.Instance.ExitPanel();
        ManagerBase<ManagerData>.Instance.dataCrop.SetCropOfflineTime(cropType);
        FarmController.Instance.fields[fieldIndex % 9].AddCrop(cropType);
        ManagerBase<ManagerData>.Instance.dataGold.ReduceGoldCount(ManagerBase<ManagerData>.Instance.dataField.unlockPrice[fieldIndex]);
    }
}
