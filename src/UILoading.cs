/*
 * Fills the loading bar from 0 to 1 over 2 seconds, then loads the farm scene.
 */
using UnityEngine;
using UnityEngine.UI; 
using DG.Tweening;

public class UILoading :UIBase
{
    public Image slider;
    internal override void Init()
    {
        slider.fillAmount = 0;
        slider.DOFillAmount(1, 2f).Play().OnComplete(() =>
        {
            ManagerScene.Instance.LoadScene(SceneName.Farm, 0f);
        });
    }
}
