/*
 * Base for UI elements. Init marks the element as shown and caches its RectTransform. Show stops
 * any tweens running on that transform.
 */
using UnityEngine;
using DG.Tweening;

public class UIBase : MonoBehaviour
{
    protected RectTransform rectTransform;
    protected bool isShow;

    internal virtual void Init()
    {
        isShow = true;
        rectTransform = GetComponent<RectTransform>();
    }

    internal virtual void Show(bool show)
    {
        // Init must run first, or rectTransform is still null here.
        rectTransform.DOKill();
    }

}
