/*
 * Shows a pooled jumping crop. Init sets the sprite for the crop type, Jump plays one of four jump
 * animations at random, and the object schedules its own return to the pool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CropJump : MonoBehaviour
{
    public Animator animator;
    public Image crop;
    public Sprite[] crops;

    public void Init(CropType cropType)
    {
        crop.gameObject.SetActive(true);
        crop.sprite = crops[(int)cropType];
        crop.SetNativeSize();
        Jump();
    }

    public void Jump()
    {
        // The integer Range(1, 5) gives 1 to 4, one case each.
        switch (UnityEngine.Random.Range(1,5))
        {
            case 1:
                animator.Play("Jump1");
 
                break;
            case 2:
                animator.Play("Jump2");
                break;
            case 3:
                animator.Play("Jump3");
                break;
            case 4:
                animator.Play("Jump4");
                break;
            default:
                break;
        }

        // The return is scheduled at once with a 1 s delay, so the animation must finish within
        // that time.
        ManagerPool.Instance.prefab.RecycleObject(PrefabType.CropJump, gameObject, 1.0f);
    }
}
