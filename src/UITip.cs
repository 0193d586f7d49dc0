/*
 * Shows short-lived tip popups. AddTip takes a pooled tip for the given TipType, slides it in and
 * initialises it. RecycleTip then waits two seconds, shrinks the tip and returns it under the same
 * pool key.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class UITip : UIBase
{
    internal override void Init()
    {
        FarmController.Instance.uITip = this;
    }

    public void AddTip(TipType tipType, CropType cropType, string tipValue)
    {
        ManagerAudio.Instance.PlaySound(SoundName.Tip);
        GameObject tip = ManagerPool.Instance.tips.GetObject(tipType);
        tip.transform.SetParent(this.transform);
        tip.transform.localScale = Vector3.one;
        tip.transform.localPosition = Vector3.zero;
        TipBase tipBase = tip.GetComponentInChildren<TipBase>();
        // The TipBase child is shifted 50 units right so the next tween can move it back to the
        // parent's origin with an overshoot.
        tipBase.transform.localPosition += new Vector3(50, 0, 0);
        tipBase.transform.DOLocalMove(Vector3.zero, 0.3f).Play().SetEase(Ease.OutBack);
        tipBase.Init(cropType, tipValue);
       
        StartCoroutine(RecycleTip(tipType,tip,2.0f));
    }

    IEnumerator RecycleTip(TipType tipType,GameObject tip,float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        tip.transform.DOScale(Vector3.zero, 0.3f).Play().SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                ManagerPool.Instance.tips.RecycleObject(tipType, tip);
            });
    }
}
