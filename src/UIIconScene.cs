/*
 * A button that opens the scene panel. It is shown and hidden by activating its GameObject instead
 * of sliding. It appears once the guide count reaches DataGuid.GuidTask and also passes Show's own
 * check of 7 with no sun bonus.
 */
using DG.Tweening;
using UnityEngine;

public class UIIconScene : UIBase
{
    internal override void Init()
    {
        base.Init();
        FarmController.Instance.uIIconScene = this;
        ManagerData.Instance.dataGuid.OnChangeGuid += GuidShow;

        GuidShow();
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

        // Show tests a literal 7, while GuidShow compares against DataGuid.GuidTask. Both must
        // pass for the button to appear.
        if (ManagerData.Instance.dataGuid.GetGuidTaskCount() < 7 || FarmController.Instance.isSunBonus)
        {
            show = false;
        }

        if (isShow == show)
        {
            return;
        }
        isShow = show;
        // Deactivating the object hides the button instantly, with no tween.
        rectTransform.gameObject.SetActive(show);
    }

    public void Button()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelScene);
    }
}
