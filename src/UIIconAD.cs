/*
 * Toggles a full-screen ad button by setting its object active, keeping it hidden below guide step
 * 7 and during the sun bonus; a click hands off to SystemPorting.OpenFullScreenAd.
 */
using UnityEngine;
using DG.Tweening;

public class UIIconAD : UIBase
{
    bool tipShow;
    public GameObject Tip;

    internal override void Init()
    {
        // The object starts inactive, before base.Init runs, so only Show can turn it on.
        gameObject.SetActive(false);
        base.Init();
    }

    void GuidShow()
    {
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() >= DataGuid.GuidTask)
        {
            Show(true);
        }
        else
        {
            Show(false);
        }
    }

    internal override void Show(bool show)
    {
        base.Show(show);

        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 7 || FarmController.Instance.isSunBonus)
        {
            show = false;
        }

        if (isShow == show)
            return;

        isShow = show;
        // Visibility here is the object's active state, not a slide.
        rectTransform.gameObject.SetActive(show);
    }


    public void ShowAD()
    {

    }



    public void OnClickAD()
    {
        SystemPorting.OpenFullScreenAd();
    }
    
}
