/*
 * Builds the crop collection view. Init runs three steps in order. SerCorp recycles the old crop
 * cards and places one pooled card per crop into four groups chosen by crop quality. SetUIPos
 * sizes each group from its card count and lays the groups out side by side in the scroll area, so
 * it needs the lists SerCorp fills. ShowCropCount counts the crops reached at each level and
 * writes "count/total" texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotCrop : SlotBase
{
    /// <summary>
    /// Outer index is quality 0 to 3; cropTypeList holds the pool key for the card at the same
    /// position.
    /// </summary>
    private List<List<CropInfo>> cropList;
    private List<List<PrefabType>> cropTypeList;

    public RectTransform[] cropSlot;
    public RectTransform[] parentSlot;
    public RectTransform scrollSlot;
    /// <summary>
    /// Per-level counts, rebuilt on every ShowCropCount call.
    /// </summary>
    int[] cropCount;
    public Text[] cropCountText;

    public override void Init()
    {
        SerCorp();
        SetUIPos();

        ShowCropCount();

    }

    private void SerCorp()
    {
        // Cards from an earlier Init go back to the pool before the lists are cleared.
        if (cropList != null)
        {
            for (int i = 0; i < cropList.Count; i++)
            {
                for (int j = 0; j < cropList[i].Count; j++)
                {
                    ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(cropTypeList[i][j], cropList[i][j].gameObject);
                }
            }
            cropList.Clear();
            cropTypeList.Clear();
        }
        else
        {
            cropList = new List<List<CropInfo>>();
            cropTypeList = new List<List<PrefabType>>();
        }
        // Four groups, so every quality must be 0 to 3 and cropSlot needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            List<CropInfo> crops = new List<CropInfo>();
            List<PrefabType> types = new List<PrefabType>();
            cropList.Add(crops);
            cropTypeList.Add(types);
        }
        for (int i = 0; i < ManagerData.cropCount; i++)
        {
            CropType cropType = (CropType)i;
            int qualityIndex = ManagerBase<ManagerData>.Instance.dataCrop.GetQuality(cropType);
            int pieceCount = ManagerBase<ManagerData>.Instance.dataCrop.GetPieceCount(cropType, false);

            PrefabType prefabType = PrefabType.CropSlot;
            CropInfo cropInfo = ManagerBase<ManagerPool>.Instance.prefab.GetObject(prefabType).GetComponent<CropInfo>();
            cropInfo.transform.SetParent(cropSlot[qualityIndex].transform);
            // Cards are shown at 70% scale inside their quality slot.
            cropInfo.transform.localScale = Vector3.one * 0.7f;
            cropInfo.GetComponent<CropInfo>().Init(cropType, false, true);

            cropList[qualityIndex].Add(cropInfo);
            cropTypeList[qualityIndex].Add(prefabType);
        }

    }

    private void SetUIPos()
    {
        float recordCropSlotX = 0f;
        float leftRight = 50;
        for (int i = 0; i < cropList.Count; i++)
        {
            // Columns of two cards: row is the count divided by 2, rounded up, e.g. 5 cards give
            // 3.
            int row = (cropList[i].Count / 2) + (cropList[i].Count % 2 == 0 ? 0 : 1);
            // 150 per column plus 30 between columns, e.g. 3 columns give 450 + 60 = 510.
            float x = 150 * row + 30 * (row - 1);
            recordCropSlotX += x;

            cropSlot[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, x);
            parentSlot[i].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, x);
        }
        // Total width is the sum of group widths plus three gaps of 50.
        scrollSlot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, recordCropSlotX + (leftRight) * 3);
        float recordCropSlotWidth = 0;
        // The first group keeps its position; each later group starts after the widths of the
        // groups before it plus 50 each, e.g. widths 510 and 330 put the second group at 560.
        for (int i = 0; i < parentSlot.Length; i++)
        {
            if (i > 0)
            {
                parentSlot[i].anchoredPosition = new Vector2(recordCropSlotWidth, 0);
            }
            recordCropSlotWidth += parentSlot[i].sizeDelta.x + leftRight;
        }
    }

    private void ShowCropCount()
    {
        cropCount = new int[cropCountText.Length];
        for (int i = 0; i < ManagerData.cropCount; i++)
        {
            if (ManagerBase<ManagerData>.Instance.dataCrop.GetLevel((CropType)i) > 0)
            {
                // A crop at level L adds one to entries 0 to L-1, e.g. level 3 adds to 0, 1 and 2;
                // cropCountText must be longer than the highest level.
                for (int j = 0; j < ManagerBase<ManagerData>.Instance.dataCrop.GetLevel((CropType)i); j++)
                {
                    cropCount[j]++;
                }
            }
            else if (ManagerBase<ManagerData>.Instance.dataCrop.GetLevel((CropType)i) == 0)
            {
                bool allPiecesUnlocked = true;
                // A level-0 crop counts only when every piece is unlocked.
                for (int j = 0; j < ManagerBase<ManagerData>.Instance.dataCrop.GetPieceCount((CropType)i, false); j++)
                {
                    if (!ManagerBase<ManagerData>.Instance.dataCrop.GetUnlock((CropType)i, j, 0))
                    {
                        allPiecesUnlocked = false;
                        break;
                    }
                }
                if (allPiecesUnlocked)
                {
                    // The level is 0 here, so this always increments cropCount[0].
                    cropCount[ManagerBase<ManagerData>.Instance.dataCrop.GetLevel((CropType)i)]++;
                }
            }
        }

        for (int i = 0; i < cropCountText.Length; i++)
        {
            // Shows, e.g., "4/12" against the total crop count.
            cropCountText[i].text = cropCount[i] + "/" + ManagerData.cropCount;
        }
    }
}
