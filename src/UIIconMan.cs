/*
 * Animates the farmer figure. The icon's own skeleton plays "go_out", then hides after 2.55 s
 * while a pooled copy takes over at the middle point. The copy waves, then loops forever: it
 * randomly walks up-right or down-left, waves, returns to the middle and rests 10 s. Show stops or
 * restarts this coroutine and toggles the copy. The copy goes back to the pool when a scene
 * finishes loading.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class UIIconMan : UIBase
{
    public SkeletonGraphic man;
    SkeletonGraphic man1Ani;
    GameObject man1;
    /// <summary>
    /// This is set true when Move starts and cleared only by Show(false), which prevents a second
    /// coroutine from starting.
    /// </summary>
    bool ManisMove;

    Vector3 StartVector = new Vector3(284f, -202f);

    Vector3 UpVector = new Vector3(471f, -233f);

    Vector3 MidleVector = new Vector3(390f, -275f);

    Vector3 DownVector = new Vector3(208f, -383f);



    internal override void Init()
    {
        base.Init();
        FarmController.Instance.uIIconMan = this;
        rectTransform.anchoredPosition = StartVector;
        man.AnimationState.SetAnimation(0, "go_out", false);

        man1 = ManagerPool.Instance.prefab.GetObject(PrefabType.Man);
        // The copy shares the icon's parent, so the anchored positions below are in the same space
        // as the icon.
        man1.transform.SetParent(transform.parent);
        man1.transform.localScale = Vector3.one;
        man1Ani = man1.GetComponent<SkeletonGraphic>();
        man1.transform.localRotation = Quaternion.Euler(Vector3.zero);
        man1.gameObject.SetActive(false);
        // The string form is used so that Show can stop this coroutine by name.
        StartCoroutine("Move");
        ManagerScene.Instance.OnLoadSceneEnd += RecycleMan;
    }

    void RecycleMan()
    {
        if (man1 != null)
        {
            ManagerPool.Instance.prefab.RecycleObject(PrefabType.Man, man1);
            man1 = null;
            man1Ani = null;
        }
    }

    internal override void Show(bool show)
    {
     
        if (show == isShow)
        {
            return;
        }
        isShow = show;
        if (isShow)
        {
            // isShow is already updated here, so a running walk simply continues.
            if (ManisMove)
                return;
            StartCoroutine("Move");
            man1.gameObject.SetActive(true);
        }
        else
        {
            if (ManisMove)
            {
                // The tween is killed as well as the coroutine, so a pending OnComplete cannot
                // switch the animation later. Position and animation are reset so a restart begins
                // from the middle.
                StopCoroutine("Move");
                man1Ani.rectTransform.DOKill();
                man1Ani.AnimationState.SetAnimation(0, "standing", true);
                man1Ani.rectTransform.anchoredPosition = MidleVector;
                ManisMove = false;
            }
            man1.gameObject.SetActive(false);
        }
    }

    IEnumerator Move()
    {
        ManisMove = true;
        yield return new WaitForSeconds(2.55f);
        man.enabled = false;
        man1Ani.rectTransform.anchoredPosition = MidleVector;
        man1.gameObject.SetActive(true);
        // A 180° turn about the y axis mirrors the figure horizontally, giving "wave_l" the
        // opposite facing.
        man1.transform.localRotation = Quaternion.Euler(Vector3.down * 180);
        man1Ani.AnimationState.SetAnimation(0, "wave_l", true);
        yield return new WaitForSeconds(1.3f);
        man1.transform.localRotation = Quaternion.Euler(Vector3.zero);
        while (true)
        {
            var roll = Random.Range(0, 100);
            man1Ani.rectTransform.anchoredPosition = MidleVector;
            // Random.Range(0, 100) yields 50 even and 50 odd values, so each direction has equal
            // odds.
            if (roll % 2 == 0)
            {
                man1Ani.AnimationState.SetAnimation(0, "walk_r", true);
                man1Ani.rectTransform.DOAnchorPos(UpVector, 1.333f).Play().OnComplete(() => {
                    man1.transform.localRotation = Quaternion.Euler(Vector3.down * 180);
                    man1Ani.AnimationState.SetAnimation(0, "wave_l", true);
                });
                // The 5.332 s wait covers the 1.333 s walk plus about 4 s of waving after
                // OnComplete fires.
                yield return new WaitForSeconds(5.332f);
                man1.transform.localRotation = Quaternion.Euler(Vector3.zero);
                man1Ani.AnimationState.SetAnimation(0, "walk_l", true);
                man1Ani.rectTransform.DOAnchorPos(MidleVector, 1.333f).Play();
                yield return new WaitForSeconds(1.333f);
                man1Ani.AnimationState.SetAnimation(0, "standing", true);
                man1Ani.rectTransform.anchoredPosition = MidleVector;

            }

            else
            {
                man1Ani.AnimationState.SetAnimation(0, "walk_l", true);
                man1Ani.rectTransform.DOAnchorPos(DownVector, 2.666f).Play().OnComplete(() =>
                {
                    man1Ani.AnimationState.SetAnimation(0, "wave_l", true);
                    });
                // The 6.665 s wait covers the 2.666 s walk plus about 4 s of waving.
                yield return new WaitForSeconds(6.665f);

                man1Ani.AnimationState.SetAnimation(0, "walk_r", true);
                man1Ani.rectTransform.DOAnchorPos(MidleVector, 2.666f).Play();
                yield return new WaitForSeconds(2.666f);
                man1Ani.AnimationState.SetAnimation(0, "standing", true);
                man1Ani.rectTransform.anchoredPosition = MidleVector;
            }
            yield return new WaitForSeconds(10);
            // Snapping back to the middle each cycle keeps the tweens from drifting the start
            // point.
            man1Ani.rectTransform.anchoredPosition = MidleVector;
        }
    }
}
