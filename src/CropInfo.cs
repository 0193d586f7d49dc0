/*
 * Shows one crop's card in a selection panel: its sprite, slot art for its level, lock markers,
 * and the background pieces unlocked at that level. When allowed, a click adds the crop through
 * the parent PanelSelectCrop. Init creates a looping 1.05 scale pulse once and keeps it with
 * auto-kill off, so later Init calls reuse it. ShowLock plays the pulse for clickable crops above
 * level 0 and rewinds it otherwise. All state is read from ManagerData's crop data on each call.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CropInfo : MonoBehaviour
{
    internal bool canClick;
    internal CropType cropType;
    private Tweener tweener;

    private bool isShowLevel;

    public Image cropImage;
    public Image slotImage;
    public Sprite[] cropSprite;
    public Sprite[] slotSprite;

    private bool isLock;
    public GameObject lockMask;

    public GameObject[] cropLock;
    public GameObject[] bgPieceSlot;
    public GameObject[] bgPieceMask;

    public GameObject[] bgPiece0;
    public GameObject[] bgPiece1;
    public GameObject[] bgPiece2;
    public GameObject[] bgPiece3;
    public GameObject[] bgPiece4;
    public GameObject[] bgPiece5;

    public void Init(CropType cropType, bool canClick, bool isShowLevel = false)
    {
        if (tweener == null)
        {
            tweener = transform.DOScale(Vector3.one * 1.05f, 0.8f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
        
        this.canClick = canClick;
        this.cropType = cropType;
        this.isShowLevel = isShowLevel;
        ShowCorp();
        ShowLock();
    }

    private void ShowCorp()
    {

        cropImage.sprite = cropSprite[(int)cropType];
        // slotSprite is indexed by level, so it needs an entry for every level.
        slotImage.sprite = slotSprite[ManagerBase<ManagerData>.Instance.dataCrop
            .GetLevel(cropType)];
    }

    private void ShowLock()
    {
        GameObject[] pieces = null;

        for (int i = 0; i < cropLock.Length; i ++)
        {
            // Each marker shows while its piece is not unlocked at level 0.
            cropLock[i].SetActive(!ManagerBase<ManagerData>.Instance.dataCrop.GetUnlock(cropType, i, 0));
        }

        int level = ManagerBase<ManagerData>.Instance.dataCrop
            .GetLevel(cropType);

        for (int i = 0; i < bgPieceSlot.Length; i ++)
        {
            bgPieceSlot[i].SetActive(level==i? true:false);
        }

        // The level chooses the piece array; levels outside 0 to 5 fall back to bgPiece0.
        switch (level)
        {
            case 0:
                pieces = bgPiece0;
                break;
            case 1:
                pieces = bgPiece1;
                break;
            case 2:
                pieces = bgPiece2;
                break;
            case 3:
                pieces = bgPiece3;
                break;
            case 4:
                pieces = bgPiece4;
                break;
            case 5:
                pieces = bgPiece5;
                break;
            default:
                pieces = bgPiece0;
                break;
        }

        for (int i = 0; i < pieces.Length; i ++)
        {
            pieces[i].SetActive(ManagerBase<ManagerData>.Instance.dataCrop.GetUnlock(cropType, i, level));
        }

        lockMask.SetActive(level == 0);

        // Only the current level's mask can show, and only when at least one piece is unlocked at
        // that level, e.g. level 2 with piece 1 unlocked shows bgPieceMask[2].
        for (int i = 0; i < bgPieceMask.Length; i ++)
        {
            if (level == i)
            {
                bool isactive = false;
                for(int j = 0; j < ManagerBase<ManagerData>.Instance.dataCrop.GetPieceCount(cropType,false);j++)
                {
                    if(ManagerBase<ManagerData>.Instance.dataCrop.GetUnlock(cropType, j, level))
                    {
                        isactive=true;
                    }
                }

                bgPieceMask[i].SetActive(isactive);
            }
            else
            {
                bgPieceMask[i].SetActive(false);
            }
        }

        Button bn = GetComponentInChildren<Button>();

        // Listeners are removed first so repeated Init calls do not stack AddCrop calls.
        bn.onClick.RemoveAllListeners();

        if (canClick && level>0)
        {
            if(!tweener.IsPlaying())
                tweener.Play();
            bn.onClick.AddListener(() => {
                GetComponentInParent<PanelSelectCrop>().AddCrop(cropType);
            });
        }
        else
        {
            // Rewind returns the pulse to its start scale and pauses it.
            tweener.Rewind();
        }

        if (isShowLevel)
        {
            transform.localScale = Vector3.one * 0.7f;
        }
    }
}
