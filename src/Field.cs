/*
 * Draws and drives one farm plot. ShowFieldState chooses the sprite from the lock state, whether
 * the plot is affordable and the crop level, adds a level star effect, and shows the guide hand on
 * field 0. Init subscribes ShowFieldState to gold, planting and guide changes so the plot redraws
 * itself, so fieldIndex must be set before Init. Unlocking goes through the crop-selection panel,
 * AddCrop plants and saves the choice, and during harvest RecycleCrop counts taps until the crop
 * returns to the pool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Field : MonoBehaviour {

    internal int fieldIndex;
    internal Crop crop;
    public Text priceText;
    public GameObject priceObject;
    public Image fieldImage;
    public Sprite[] fieldSpriteLock;
    public Sprite[] fieldSpriteOpenByCrop;
    public Sprite[] fieldSpriteOpenByLevel;

    private GameObject hand=null;
    private Animator HandAni;

    internal bool isClick;

    /// <summary>
    /// Counts harvest taps on this plot; ReadyToHarvest resets it.
    /// </summary>
    internal int touchCount = 0;
    /// <summary>
    /// Blocks a new tap for 0.25 seconds after each one, until ReadyToTouch clears it.
    /// </summary>
    bool isTouching = false;

    EffectType levelEffect;
    ParticleSystem ParticleFeildStar;

    public void Init()
    {
        ManagerData.Instance.dataGold.OnChangeGold += ShowFieldState;
        FarmController.Instance.OnChangecanPlant += ShowFieldState;
        ManagerData.Instance.dataGuid.OnChangeGuid += ShowFieldState;
        ShowFieldState();
        ShowFieldCrop();
    }

    void ShowFieldState()
    {
        ShowGuidHand();
        // The star effect from an earlier draw goes back to the pool first, so repeated redraws do
        // not stack effects.
        if (ParticleFeildStar!=null)
        {
            ManagerPool.Instance.effects.RecycleObject(levelEffect, ParticleFeildStar.gameObject);
            ParticleFeildStar = null;
        }
        priceText.text = ManagerData.Instance.dataField.unlockPrice[fieldIndex].GoldCountText;
        priceObject.SetActive(!ManagerData.Instance.dataField.GetFieldUnlock(fieldIndex));
        if (ManagerData.Instance.dataField.GetFieldUnlock(fieldIndex))
        {
            CropType cropType = ManagerData.Instance.dataField.GetFieldCropType(fieldIndex);
            if (ManagerData.Instance.dataCrop.GetLevel(cropType)>1)
            {
                // Level 2 maps to index 0 and level 5 to index 3 (CropLevel4); any other index
                // leaves EffectType.Null.
                int levelIndex = ManagerData.Instance.dataCrop.GetLevel(cropType) - 2;
                fieldImage.sprite = fieldSpriteOpenByLevel[levelIndex];
                EffectType level= EffectType.Null;
                switch (levelIndex)
                {
                    case 0:
                        level = EffectType.CropLevel1;
                        break;
                    case 1:
                        level = EffectType.CropLevel2;
                        break;
                    case 2:
                        level = EffectType.CropLevel3;
                        break;
                    case 3:
                        level = EffectType.CropLevel4;
                        break;
                }
                ParticleFeildStar = ManagerPool.Instance.effects.GetObject(level).GetComponent<ParticleSystem>();
                ParticleFeildStar.transform.SetParent(transform);
                ParticleFeildStar.transform.localPosition =Vector3.zero;
                ParticleFeildStar.transform.localScale = Vector3.one*2;
                ParticleFeildStar.transform.localRotation = Quaternion.Euler(new Vector3(-90,0,0));
                levelEffect = level;
            }
            else {
                fieldImage.sprite = fieldSpriteOpenByCrop[ManagerData.Instance.dataCrop.GetField(cropType)];
            }
        }
        else {
            
            // A locked plot shows the second lock sprite only when the gold covers its price and
            // planting is allowed.
            if (ManagerData.Instance.dataGold.GetGoldCount() >= ManagerData.Instance.dataField.unlockPrice[fieldIndex] && isClick)
            {       
                fieldImage.sprite = fieldSpriteLock[1];
            }
            else
            {
                fieldImage.sprite = fieldSpriteLock[0];
            }
        }
        fieldImage.SetNativeSize();
    }

    void ShowGuidHand() {
        // The guide hand belongs to field 0 only while no guide task is done. It is created once
        // and its click trigger fires again on each redraw.
        if (fieldIndex==0 && ManagerData.Instance.dataGuid.GetGuidTaskCount()==0)
        {
            if (hand == null)
            {
                hand = ManagerPool.Instance.prefab.GetObject(PrefabType.GuidTipHand);
                hand.transform.parent = transform;
                hand.transform.localPosition = Vector3.zero;
                hand.transform.localScale = Vector3.one;
                HandAni = hand.GetComponentInChildren<Animator>();
            }
            HandAni.SetTrigger("isClick");
        }
        else {
            if (hand!=null)
            {
                HandAni.SetTrigger("isDisappear");
                // Recycling waits 0.333 seconds, after the disappear trigger has been set.
                ManagerPool.Instance.prefab.RecycleObject(PrefabType.GuidTipHand, hand,0.333f);
                hand = null;
                HandAni = null;
            }
        }
    }

    void ShowFieldCrop()
    {
        if (ManagerData.Instance.dataField.GetFieldUnlock(fieldIndex))
        {
            CropType cropType = ManagerData.Instance.dataField.GetFieldCropType(fieldIndex);
            ShowCrop(cropType);
        }
    }

    public void UnlockField()
    {

        // The gold count is rebuilt from its GoldCountText4 text before it is compared with the
        // unlock price.
        if (new GoldNum(ManagerData.Instance.dataGold.GetGoldCount().GoldCountText4) >= ManagerData.Instance.dataField.unlockPrice[fieldIndex] && !ManagerData.Instance.dataField.GetFieldUnlock(fieldIndex)&& isClick)
        {
            // The field index reaches the selection panel through a static set just before the
            // panel opens.
            PanelSelectCrop.fieldIndex = fieldIndex;
            ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
            if (HandAni != null)
            {
                HandAni.SetTrigger("isDisappear");
            }
            ManagerPanel.Instance.EnterPanel(PanelType.PanelSelectCrop);
        }
    }

    public void AddCrop(CropType cropType)
    {

        ManagerAudio.Instance.PlaySound(SoundName.AddCrop);

        GameObject effect = ManagerPool.Instance.effects.GetObject(EffectType.AddCrop);
        effect.transform.SetParent(transform);
        effect.transform.localPosition = Vector3.up * 50;
        effect.transform.localScale = Vector3.one * 5;
        effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
        effect.GetComponent<ParticleSystem>().Play();
        // The effect returns to the pool after 0.6 seconds.
        ManagerPool.Instance.effects.RecycleObject(EffectType.AddCrop, effect,6f/10);

        // The unlock and the crop type are saved before the crop is shown, and the current farm's
        // count for this crop type is set to one.
        ManagerData.Instance.dataField.SetFieldUnlock(fieldIndex, true);
        ManagerData.Instance.dataField.SetFieldCropType(fieldIndex, cropType);
        ManagerData.Instance.dataCrop.SetCount(FarmController.farmIndex,cropType, 1);

        ShowCrop(cropType);

        if (ManagerData.Instance.dataCrop.GetLevel(cropType) > 1)
        {
            fieldImage.sprite = fieldSpriteOpenByLevel[ManagerData.Instance.dataCrop.GetLevel(cropType) - 2];
        }
        else
        {
            fieldImage.sprite = fieldSpriteOpenByCrop[ManagerData.Instance.dataCrop.GetField(cropType)];
        }

        ShowFieldState();
        FarmController.Instance.uIIconHarvest.ShowHarvest();
    }

    void ShowCrop(CropType cropType)
    {
        GameObject go = ManagerPool.Instance.prefab.GetObject(PrefabType.Crop);
        // The crop is parented to the field's parent, not to the field, and placed at that
        // parent's local origin.
        go.transform.SetParent(transform.parent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        crop = go.GetComponent<Crop>();
        crop.Init(fieldIndex, cropType);
        crop.ShowAni();
    }

    /// <summary>
    /// Each accepted tap calls ClaimGrop. The first three play a touch animation; the fourth
    /// removes the crop, records its type in harvestCrop, pools it and pools any star effect. A tap
    /// within 0.25 seconds of the last one is ignored.
    /// </summary>
    public void RecycleCrop()
    {
        if (isTouching)
            return;
        crop.aniSlot.ClaimGrop();
        isTouching = true;
        Invoke("ReadyToTouch", 0.25f);
        if (touchCount<3)
        {
            touchCount++;
            crop.aniSlot.TouchAni();
        } else {
            crop.aniSlot.RecycleCropAni();
            FarmController.Instance.harvestCrop.Add(crop.cropType);
            ManagerPool.Instance.prefab.RecycleObject(PrefabType.Crop, crop.gameObject);
            if (ParticleFeildStar != null)
            {
                ManagerPool.Instance.effects.RecycleObject(levelEffect, ParticleFeildStar.gameObject);
                ParticleFeildStar = null;
            }
            crop = null;
        }
    }

    void ReadyToTouch()
    {
        isTouching = false;
    }

    /// <summary>
    /// Prepares the plot for harvest by resetting taps and hiding production info; an empty plot is
    /// skipped.
    /// </summary>
    public void ReadyToHarvest()
    {
        if (crop != null)
        {
            touchCount = 0;
            crop.aniSlot.isProducing = false;
            crop.aniSlot.produceInfo.SetActive(false);
        }
    }

}
