/*
 * Runs a step-by-step guide panel whose current step comes from the guide data's counter. Init
 * places the panel and shows the current step. ShowGuidState(false) resets the icons, and GuidMove
 * then slides the panel to its parent and subscribes ChangeProgress to the event that suits the
 * step type. ChangeProgress checks the goal, unsubscribes and calls ShowGuidState(true), which
 * plays the effects before GuidMove returns the panel to its start and advances the counter. After
 * the last step the panel is recycled.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class Guid : MonoBehaviour {
    public Image[] GuidTaskState;
    public Text[] GuidTasks;
    /// <summary>
    /// Goal of the current step as text, parsed according to the step type: a CropType name, a
    /// GoldNum amount or an integer count.
    /// </summary>
    string guidValue;
    GuidTaskType guidType;
    /// <summary>
    /// Video count recorded when a Rain or Shine step starts, so that only videos watched after
    /// that point count toward the goal.
    /// </summary>
    string progressValue;
    /// <summary>
    /// World position after Init lifts the panel 400 units above its parent's origin; the panel
    /// moves back here after each completed step.
    /// </summary>
    Vector3 startPosition;
    GameObject particleLight;
    public void Init() {
        transform.localPosition = Vector3.up * 400;
        startPosition = transform.position;
        transform.localScale = Vector3.one;
        // Each change of the guide counter reloads the step; GuidMove removes this handler when
        // the last step finishes.
        ManagerBase<ManagerData>.Instance.dataGuid.OnChangeGuid += ShowGuidTaskCount;
        ShowGuidTaskCount();
    }

    public void ShowGuidTaskCount() {
        var count = ManagerBase<ManagerData>.Instance.dataGuid.GetGuidTaskCount();
        // The step counter indexes the parallel type and value lists, and the type string must
        // name a GuidTaskType member or Enum.Parse throws.
        guidType = (GuidTaskType)System.Enum.Parse(typeof(GuidTaskType), ManagerBase<ManagerData>.Instance.dataGuid.guidsTypeList[count]);
        guidValue = ManagerBase<ManagerData>.Instance.dataGuid.guidsValueList[count];
        for (int i = 0; i < GuidTasks.Length; i++) {
            // Only the text for the current step is shown.
            GuidTasks[i].gameObject.SetActive(i == count);
        }
        ShowGuidState(false);
    }
    void ChangeProgress(string value) {
        // Each case removes the handler it was added under before completing, so a step completes
        // only once even if its event fires again.
        switch (guidType) {
            case GuidTaskType.Authomate:
                if (ManagerBase<ManagerData>.Instance.dataCrop.GetAutomatesProduction((CropType)System.Enum.Parse(typeof(CropType), guidValue))) {
                    ManagerBase<ManagerData>.Instance.dataCrop.OnChageAutomatesState -= new System.Action<string>(ChangeProgress);
                    ShowGuidState(true);
                }
                break;
            case GuidTaskType.Gold:
                // The amount passed by the event is ignored; the current gold total is compared
                // with the goal, so gold already held counts too.
                if (new GoldNum(ManagerBase<ManagerData>.Instance.dataGold.GetGoldCount().GoldCountText4) >= new GoldNum(guidValue)) {
                    ManagerBase<ManagerData>.Instance.dataGold.OnCollectGold -= new System.Action<string>(ChangeProgress);
                    ShowGuidState(true);
                }
                break;
            case GuidTaskType.Crop1:
                // The crop count is read for the current farm only.
                if (ManagerBase<ManagerData>.Instance.dataCrop.GetCount(FarmController.farmIndex, CropType.Crop1) >= int.Parse(guidValue)) {
                    ManagerBase<ManagerData>.Instance.dataCrop.onChangeCropsCount -= ChangeProgress;
                    ShowGuidState(true);
                }
                break;
            case GuidTaskType.Plot:
                var count = 0;
                for (int i = 0; i < FarmController.Instance.fields.Length; i++) {
                    // Fields are looked up by their own fieldIndex, not by their position in the
                    // array.
                    if (ManagerBase<ManagerData>.Instance.dataField.GetFieldUnlock(FarmController.Instance.fields[i].fieldIndex))
                        count++;
                }
                if (count >= int.Parse(guidValue)) {
                    ManagerBase<ManagerData>.Instance.dataField.OnUnlockedFieldCount -= ChangeProgress;
                    ShowGuidState(true);
                }
                break;
            case GuidTaskType.Rain:
                // Only videos watched since the step began count: with a baseline of 3, a current
                // count of 5 and a goal of 2, the step completes.
                if (ManagerBase<ManagerData>.Instance.dataVideo.GetVideo(SystemNotify.VideoType.RainVideo) - int.Parse(progressValue) >= int.Parse(guidValue)) {
                    ManagerBase<ManagerData>.Instance.dataVideo.OnAddVideo -= ChangeProgress;
                    ShowGuidState(true);
                }
                break;
            case GuidTaskType.Shine:
                // Rain and Shine steps share the video-added event, so each compares only its own
                // video type.
                if (ManagerBase<ManagerData>.Instance.dataVideo.GetVideo(SystemNotify.VideoType.SunVideo) - int.Parse(progressValue) >= int.Parse(guidValue)) {
                    ManagerBase<ManagerData>.Instance.dataVideo.OnAddVideo -= ChangeProgress;
                    ShowGuidState(true);
                }
                break;
        }
    }
    public void ShowGuidState(bool completed) {
        if (completed) {
            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.Task);
            // A pooled light effect is placed at the centre of the step icon's parent, played, and
            // then handed back to the pool.
            particleLight = ManagerBase<ManagerPool>.Instance.effects.GetObject(EffectType.GuidLight);
            particleLight.transform.SetParent(GuidTaskState[1].transform.parent);
            particleLight.transform.localScale = Vector3.one;
            particleLight.transform.localPosition = Vector3.zero;
            particleLight.GetComponent<ParticleSystem>().Play();
            ManagerBase<ManagerPool>.Instance.effects.RecycleObject(EffectType.GuidLight, particleLight, 1);
            // The step icon shrinks away over 0.3 seconds, and only when that tween ends does the
            // completed marker appear and the move start.
            GuidTaskState[1].transform.DOScale(Vector3.zero, 0.3f).Play().SetEase(Ease.InOutBack).OnComplete(()=> {
                GuidTaskState[0].gameObject.SetActive(completed);              
                StartCoroutine(GuidMove(completed));
            });
        }
        else {
            // For a new step the completed marker is hidden and the icon is restored to full
            // scale, undoing the shrink left by the previous step.
            GuidTaskState[0].gameObject.SetActive(completed);
            GuidTaskState[1].gameObject.SetActive(!completed);
            GuidTaskState[1].transform.localScale = Vector3.one;
            StartCoroutine(GuidMove(completed)); 
        }       
    }

    IEnumerator GuidMove(bool completed) {
        // The panel pauses briefly before it moves, whichever way it is going.
        yield return new WaitForSeconds(0.5f);
        if (completed) {
            transform.DOMove(startPosition, 0.8f).Play().SetEase(Ease.InOutBack).OnComplete(()=> {
                // The check uses the counter before it is incremented, so at the last step index,
                // GuidTask minus one, the panel stops listening and returns to the pool; the
                // counter is still advanced afterwards.
                if (ManagerBase<ManagerData>.Instance.dataGuid.GetGuidTaskCount() >= DataGuid.GuidTask - 1) {
                    ManagerBase<ManagerData>.Instance.dataGuid.OnChangeGuid -= ShowGuidTaskCount;
                    ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.Guid, this.gameObject);
                }
                ManagerBase<ManagerData>.Instance.dataGuid.ChangeGuidTask(ManagerBase<ManagerData>.Instance.dataGuid.GetGuidTaskCount() + 1);
            });
        }
        else {
            // The panel slides to its parent's position, and the step's listener is attached at
            // once rather than after the move ends.
            transform.DOMove(transform.parent.position, 0.8f).Play().SetEase(Ease.InOutBack);
            switch (guidType) {
                case GuidTaskType.Authomate:
                    ManagerBase<ManagerData>.Instance.dataCrop.OnChageAutomatesState += new System.Action<string>(ChangeProgress);
                    break;
                case GuidTaskType.Gold:
                    progressValue = "0";
                    ManagerBase<ManagerData>.Instance.dataGold.OnCollectGold += new System.Action<string>(ChangeProgress);
                    break;
                case GuidTaskType.Crop1:
                    ManagerBase<ManagerData>.Instance.dataCrop.onChangeCropsCount += new System.Action<string>(ChangeProgress);
                    break;
                case GuidTaskType.Plot:
                    ManagerBase<ManagerData>.Instance.dataField.OnUnlockedFieldCount += new System.Action<string>(ChangeProgress);
                    // A Plot step is checked once right away, so fields that are already unlocked
                    // can finish it without a new unlock.
                    ChangeProgress(guidValue);
                    break;
                case GuidTaskType.Rain:
                    // When no video ad is ready the Rain step is completed at once rather than
                    // waiting for a video.
                    if (SystemNotify.isVideoReady) {
                        ManagerBase<ManagerData>.Instance.dataVideo.OnAddVideo += new System.Action<string>(ChangeProgress);
                        // The baseline is recorded along with the subscription, and ChangeProgress
                        // subtracts it from later counts.
                        progressValue = ManagerBase<ManagerData>.Instance.dataVideo.GetVideo(SystemNotify.VideoType.RainVideo).ToString();
                    }
                    else {
                        ShowGuidState(true);
                    }
                    break;
                case GuidTaskType.Shine:
                    // The Shine step follows the same rule: with no video ready it completes at
                    // once, otherwise it records the sun-video baseline.
                    if (SystemNotify.isVideoReady) {
                        ManagerBase<ManagerData>.Instance.dataVideo.OnAddVideo += new System.Action<string>(ChangeProgress);
                        progressValue = ManagerBase<ManagerData>.Instance.dataVideo.GetVideo(SystemNotify.VideoType.SunVideo).ToString();
                    }
                    else {
                        ShowGuidState(true);
                    }
                    break;
            }
        }
    }
}
