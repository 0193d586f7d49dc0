/*
 * Plays the box-opening sequence that reveals one crop piece, then waits for a tap to close.
 * SetData picks the crop and piece, and OpenBox runs the timed animation and marks the piece
 * unlocked. OpenBox ends by setting isClick, and Update waits for that before paying out or
 * closing. A piece that was already unlocked is shown as Discovered and pays 3 diamonds instead.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using System.Collections;

public class PanelOpenBox : PanelBase
{
    BoxType boxType;
    public GameObject Tip;
    int pieceIndex;
    CropType cropType;
    public Image cropImage;
    public Sprite[] cropSprite;

    public Image maskImage;
    public Sprite[] mask2x2Sprite1;
    public Sprite[] mask2x2Sprite2;
    public Sprite[] mask3x3Sprite1;
    public Sprite[] mask3x3Sprite2;
    public Sprite[] mask4x4Sprite1;
    public Sprite[] mask4x4Sprite2;

    public GameObject[] boxTips;
    public Text[] boxNewTips;
    public Text[] boxDiscoveredTips;

    PieceType pieceType;

    PrefabType prefabType;
    GameObject crop;

    public ParticleSystem[] particleOpenBoxs;
    public Transform RepeatDiamond;

    public SkeletonGraphic OpenboxAni;
    public ParticleSystem openBoxStar;

    public Animator OpenFragment;

    /// <summary>
    /// Becomes true one second after the reveal finishes, so a tap during the animation is ignored.
    /// It is reset after the tap is handled.
    /// </summary>
    bool isClick;

    internal override void Init()
    {
        base.Init();
        Tip.SetActive(false);
        boxType = ManagerBase<ManagerData>.Instance.dataGoods.GetOpenBoxType();
        panelType = PanelType.PanelOpenBox;
    }

    internal override void OnEnter()
    {
        base.OnEnter();
        Tip.SetActive(false);
        // The box type is read again on every entry, because the same panel instance is reused for
        // common and gold boxes.
        boxType = ManagerBase<ManagerData>.Instance.dataGoods.GetOpenBoxType();
        SetData();
        StartCoroutine(OpenBox());
    }

    void SetData()
    {
        Debug.Log(ManagerBase<ManagerData>.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAddOneBox) + "----" + ManagerBase<ManagerData>.Instance.dataGoods.openBoxCropType.Count + boxType.ToString());

        // A gold box picks a random crop whose level is below 5, then a piece of it that is not
        // yet unlocked at that level. Each search stops after 100 tries, and the last random pick
        // is kept even if it fails the test.
        if (boxType == BoxType.GoldBox)
        {
            int count = 0;
            do
            {
                count++;
                if (count > 100)
                    break;
                cropType = (CropType)Random.Range(0, ManagerData.cropCount);
            }
            while (ManagerBase<ManagerData>.Instance.dataCrop.GetLevel(cropType) >= 5);

            count = 0;

            do
            {
                count++;
                if (count > 100)
                    break;
                pieceIndex = Random.Range(0, ManagerBase<ManagerData>.Instance.dataCrop.GetPieceCount(cropType));
            } while (ManagerBase<ManagerData>.Instance.dataCrop.GetUnlock(cropType, pieceIndex, ManagerBase<ManagerData>.Instance.dataCrop.GetLevel(cropType)));

            return;
        }

        // Common boxes follow a preset list indexed by the box-purchase count minus one; for
        // example, count 1 reads element 0 of both lists. Once the count goes beyond the list
        // length, the crop and piece are random.
        if (ManagerBase<ManagerData>.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAddOneBox) > ManagerBase<ManagerData>.Instance.dataGoods.openBoxCropType.Count)
        {
            cropType = (CropType)Random.Range(0, ManagerData.cropCount);
            pieceIndex = Random.Range(0, ManagerBase<ManagerData>.Instance.dataCrop.GetPieceCount(cropType));
        }
        else
        {
            pieceIndex = ManagerBase<ManagerData>.Instance.dataGoods.openBoxLockIndex[ManagerBase<ManagerData>.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAddOneBox) - 1];
            cropType = ManagerBase<ManagerData>.Instance.dataGoods.openBoxCropType[ManagerBase<ManagerData>.Instance.dataGoods.GetGoodsIndex(GoodsType.GoldAddOneBox) - 1];
        }
    }

    IEnumerator OpenBox()
    {
        // The piece type is decided before the unlock is saved below, so it reflects whether this
        // piece was already owned.
        pieceType = ManagerBase<ManagerData>.Instance.dataCrop.GetUnlock(cropType, pieceIndex, ManagerBase<ManagerData>.Instance.dataCrop.GetLevel(cropType)) ? PieceType.Discovered : PieceType.New;

        if (pieceType == PieceType.New)
        {
            // For a new piece, tip 0 is used when the crop is at level 0. Otherwise the tip is
            // chosen by crop index plus one; for example, crop 2 uses tip 3.
            int tipIndex = 0;
            if (ManagerBase<ManagerData>.Instance.dataCrop.GetLevel(cropType) != 0)
                tipIndex = (int)cropType + 1;
            for (int i = 0; i < boxNewTips.Length; i++)
            {
                boxNewTips[i].gameObject.SetActive(i == tipIndex);
            }
        }

        maskImage.gameObject.SetActive(false);
        OpenboxAni.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);


        prefabType = PrefabType.CropSlot;
        // The mask grid follows the crop's piece count: 4, 9 or 16 gives 2×2, 3×3 or 4×4. Each
        // grid has two sprite sets, and one level per grid (0, 2 or 4) uses the first set. Any
        // other piece count leaves the previous mask sprite in place.
        switch (ManagerBase<ManagerData>.Instance.dataCrop.GetPieceCount(cropType))
        {
            case 4:
                if (ManagerBase<ManagerData>.Instance.dataCrop.GetLevel(cropType) == 0)
                {
                    maskImage.sprite = mask2x2Sprite1[pieceIndex];
                }
                else
                {
                    maskImage.sprite = mask2x2Sprite2[pieceIndex];
                }
                break;
            case 9:
                if (ManagerBase<ManagerData>.Instance.dataCrop.GetLevel(cropType) == 2)
                {
                    maskImage.sprite = mask3x3Sprite1[pieceIndex];
                }
                else
                {
                    maskImage.sprite = mask3x3Sprite2[pieceIndex];
                }
                break;
            case 16:
                if (ManagerBase<ManagerData>.Instance.dataCrop.GetLevel(cropType) == 4)
                {
                    maskImage.sprite = mask4x4Sprite1[pieceIndex];
                }
                else
                {
                    maskImage.sprite = mask4x4Sprite2[pieceIndex];
                }
                break;
        }
        cropImage.sprite = cropSprite[(int)cropType];

        OpenboxAni.gameObject.SetActive(true);
        // The common box uses the "box" animation and every other type uses "gold_box". After 0.6
        // s the animation is hidden and the masked crop image is shown in its place.
        OpenboxAni.AnimationState.SetAnimation(0, boxType == BoxType.CommonBox ? "box" : "gold_box", false);
        yield return new WaitForSeconds(0.6f);
        openBoxStar.Play();
        OpenboxAni.gameObject.SetActive(false);
        maskImage.gameObject.SetActive(true);

        ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.OpenBox);

        crop = ManagerBase<ManagerPool>.Instance.prefab.GetObject(prefabType);
        crop.GetComponent<CropInfo>().Init(cropType, false);
        crop.transform.SetParent(transform.GetChild(0));
        crop.transform.SetAsFirstSibling();
        // The pooled crop card slides in from 1000 units to the right. It is put first among its
        // siblings so that it draws behind the mask and tips.
        crop.transform.localPosition = Vector3.right * 1000;
        crop.transform.localScale = Vector3.one;
        crop.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.InOutBack).Play().OnComplete(
           () =>
           {
               GameObject lightSun = ManagerBase<ManagerPool>.Instance.effects.GetObject(EffectType.OpenBoxLight);
               lightSun.transform.SetParent(crop.transform.parent);
               lightSun.transform.localPosition = Vector3.zero;
               lightSun.transform.localScale = Vector3.one;
               lightSun.GetComponent<ParticleSystem>().Play();
               ManagerBase<ManagerPool>.Instance.effects.RecycleObject(EffectType.OpenBoxLight, lightSun, 2);
           }
       );

        maskImage.rectTransform.localPosition = Vector3.zero;

        OpenFragment.Play("OpenFragment");

        yield return new WaitForSeconds(0.45f);
        particleOpenBoxs[pieceType == PieceType.Discovered ? 0 : 1].Play();

        GameObject line = ManagerBase<ManagerPool>.Instance.effects.GetObject(EffectType.OpenBoxLine);
        line.transform.SetParent(crop.transform.parent);
        line.transform.localPosition = Vector3.zero;
        line.transform.localScale = Vector3.one;
        line.GetComponent<ParticleSystem>().Play();
        ManagerBase<ManagerPool>.Instance.effects.RecycleObject(EffectType.OpenBoxLine, line, 1.5f);

        // The unlock is saved here, after pieceType is fixed, using the crop's current level as
        // the stage.
        ManagerBase<ManagerData>.Instance.dataCrop.SetCorpUnlock(cropType, pieceIndex, ManagerBase<ManagerData>.Instance.dataCrop.GetLevel(cropType), true);

        if (pieceType == PieceType.New)
        {
            // If the level-0 tip was chosen but the crop's level now reads above zero after the
            // unlock above, the reveal switches to Discovered. It then shows the discovered tip
            // for this crop instead.
            if (boxNewTips[0].gameObject.activeInHierarchy)
            {
                if (ManagerBase<ManagerData>.Instance.dataCrop.GetLevel(cropType) > 0)
                {
                    pieceType = PieceType.Discovered;
                    for (int i = 0; i < boxDiscoveredTips.Length; i++)
                    {
                        boxDiscoveredTips[i].gameObject.SetActive(i == (int)cropType);
                    }
                }
            }
        }

        for (int i = 0; i < boxTips.Length; i++)
        {
            boxTips[i].SetActive(false);
        }
        // boxTips is indexed by the PieceType value. The matching tip drops 400 units to rest and
        // then bounces the diamond for Discovered or plays its particles for New.
        boxTips[(int)pieceType].transform.localPosition = Vector3.up * 400;
        boxTips[(int)pieceType].transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutBack).Play().OnComplete(
            () =>
            {
                if (pieceType == PieceType.Discovered)
                {
                    RepeatDiamond.transform.DOLocalMove(RepeatDiamond.transform.localPosition + Vector3.down * 30, 0.3f).SetLoops(2, LoopType.Yoyo).Play();
                    RepeatDiamond.transform.DOScale(1.5f, 0.3f).Play().SetLoops(2, LoopType.Yoyo);
                }
                else if (pieceType == PieceType.New)
                {
                    boxTips[(int)pieceType].GetComponentInChildren<ParticleSystem>().Play();
                }
            }
        );
        boxTips[(int)pieceType].SetActive(true);
        Tip.SetActive(true);
        yield return new WaitForSeconds(1);
        isClick = true;
    }

    public void Update()
    {
        // Any left click or tap after isClick is set closes the panel. A Discovered piece first
        // adds 3 diamonds to the balance and to the lifetime total.
        if (isClick && Input.GetMouseButtonDown(0))
        {
            if (pieceType == PieceType.Discovered)
            {
                ManagerBase<ManagerData>.Instance.dataDiamond.AddDiamondCount(3);
                ManagerBase<ManagerData>.Instance.dataInfo.AddAllDiamondCount(3);
                FarmController.Instance.uITip.AddTip(TipType.AddDiamond, CropType.Crop1, "3");
            }
            Tip.SetActive(false);
            // The crop card is returned to the pool here, because the panel does not return it on
            // close.
            ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(prefabType, crop);
            ButtonExit();
            isClick = false;
        }
    }
}
