/*
 * Base behaviour for UI panels: Init sizes the panel to its parent, centres it and caches its
 * Image, CanvasGroup and PanelSlot child, while OnEnter shows it above its siblings and OnClose
 * hides it. Both re-run Init on a child Gift, inactive ones included.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelBase : MonoBehaviour
{
    internal PanelType panelType;

    protected Image mask;
    protected CanvasGroup canvasGroup;
    protected RectTransform panelSlot;

    internal virtual void Init()
    {
        RectTransform rectTransform = transform.GetComponent<RectTransform>();
        // The size comes from the parent's sizeDelta, which matches the parent's rect only when
        // the parent's anchors meet at one point.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, transform.parent.GetComponent<RectTransform>().sizeDelta.y);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, transform.parent.GetComponent<RectTransform>().sizeDelta.x);
        rectTransform.anchoredPosition = Vector3.zero;

        mask = GetComponent<Image>();
        canvasGroup = GetComponent<CanvasGroup>();
        // Find checks direct children only, so a missing PanelSlot child makes this line throw.
        panelSlot = transform.Find("PanelSlot").GetComponent<RectTransform>();

        if (GetComponentInChildren<Gift>(true) != null)
            GetComponentInChildren<Gift>(true).Init();
    }

    internal virtual void OnEnter()
    {
        gameObject.SetActive(true);
        // Moving to the last sibling draws this panel over the others under the same parent.
        transform.SetAsLastSibling();

        if (GetComponentInChildren<Gift>(true) != null)
            GetComponentInChildren<Gift>(true).Init();
    }

    internal virtual void OnClose()
    {
        gameObject.SetActive(false);
    }

    internal virtual void OnPause(PanelType panelType)
    {

    }

    internal virtual void OnResume()
    {

    }

    public virtual void ButtonExit()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.ExitPanel();
    }
}
