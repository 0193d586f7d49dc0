/*
 * Handles the rating prompt. Both buttons play a click and open the rating page, and only the 1–3
 * star button also closes the panel.
 */
using UnityEngine;

public class PanelRate : PanelBase
{
    public void ButtonStar1_3()
    {
        ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
        SystemPorting.Open5Star();
        ButtonExit();
    }

    public void ButtonStar4_5()
    {
        ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
        SystemPorting.Open5Star();
    }
}
