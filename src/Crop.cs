/*
 * Drives one crop's display on its field, switching between a growing animation and an add-count
 * view and toggling the matching FarmController field object as it switches. Init must run first
 * so both child slots get the field index and crop type.
 */
using UnityEngine;
using DG.Tweening;
using System.Xml;

public class Crop : MonoBehaviour
{

    internal int fieldIndex;
    internal CropType cropType;

    internal int produce;
    internal int produceInterval;
    internal int level;
    internal int upgradeLevelPrice;

    internal XmlNode rootNode;

    public CropAni aniSlot;
    public CropAddCount addCountSlot;

    internal bool isAni;


    internal void Init(int index,CropType type)
    {
        cropType = type;
        fieldIndex = index;

        aniSlot.Init(fieldIndex, cropType);
        addCountSlot.Init(fieldIndex, cropType);
    }

    public void ShowAni()
    {
        // The index wraps by the field count, so with 6 fields index 7 turns on field 1.
        FarmController.Instance.fields[fieldIndex % FarmController.Instance.fields.Length].gameObject.SetActive(true);

        aniSlot.gameObject.SetActive(true);
        aniSlot.cropAni.AnimationState.SetAnimation(0, "create", false);
        aniSlot.cropAni.AnimationState.AddAnimation(0,"standby", true, 0);

        addCountSlot.gameObject.SetActive(false);
        // Clearing the flag lets the next ShowAddCount play its pop-in again.
        isAni = false;
    }

    public void ShowAddCount(int index)
    {
        FarmController.Instance.fields[fieldIndex % FarmController.Instance.fields.Length].gameObject.SetActive(false);

        addCountSlot.gameObject.SetActive(true);
        // The pop-in runs only on the first call after ShowAni; later calls just update the count.
        if (!isAni)
        {
            addCountSlot.transform.localScale = Vector3.zero;
            addCountSlot.transform.DOScale(Vector3.one,0.3f).Play().SetEase(Ease.OutBack);
            isAni = true;
        }   
        aniSlot.gameObject.SetActive(false);

        addCountSlot.ShowAddCount(index);
    }
}
