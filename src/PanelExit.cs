/*
 * Quit-confirmation panel; OnQuitGame closes the application, a call that has no effect in the
 * Unity editor.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelExit : PanelBase
{
    public Button quitGame;
    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelExit;
    }
    public void OnQuitGame()
    {
        Application.Quit();
    }
}
