/*
 * Shows a ladybird Spine animation only while the harvest seed multiplier is above 1. On showing,
 * it plays the entry animation twice and then loops the "shop" animation. A click replays the
 * entry animation once before returning to the loop.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class UIIconLadyBird : MonoBehaviour
{ 
    Vector3 startPos = new Vector3(-347f, -261f, 0);
    public SkeletonGraphic ladyBirdAni;

    bool isShow;

    internal void Init()
    {
        ladyBirdAni.rectTransform.anchoredPosition = startPos;
        // isShow is reset first so that the following Show(true) is not skipped by the equality
        // guard.
        isShow = false;
        Show(true);
    }
    internal void Show(bool show)
    {
        if (show == isShow)
        {
            return;
        }

        // If the multiplier is 1 or less, a Show(true) falls through to the hide branch.
        if (show && ManagerData.Instance.dataSeed.GetHarvestSeedCountMultiple()>1)
        {
            isShow = show;
            gameObject.SetActive(true);
            ladyBirdAni.AnimationState.SetAnimation(0, "animation", false);
            ladyBirdAni.AnimationState.AddAnimation(0, "animation", false, 0);
            ladyBirdAni.AnimationState.AddAnimation(0, "shop", true, 0);
        }
        else
        {
            isShow = false;
            gameObject.SetActive(false);
        }
    }
    public void Click()
    {      
        ladyBirdAni.AnimationState.SetAnimation(0, "animation", false);
        ladyBirdAni.AnimationState.AddAnimation(0, "shop", true, 0);
    }
}
