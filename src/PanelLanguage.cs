/*
 * Lets the player pick the game language. The button's int argument is cast to a Unity
 * SystemLanguage and stored in the language data. After that, only the flag or label object for
 * the active language index is shown.
 */
using UnityEngine;

public class PanelLanguage : PanelBase
{
    public GameObject[] LanguagesArray;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelLanguage;
    }

    internal override void OnEnter()
    {
        base.OnEnter();
        ShowLanguageIndex();
    }

    /// <summary>
    /// The int comes from the button's inspector setting and must be a SystemLanguage enum value.
    /// Choosing the language that is already set returns early, with no sound and no tip.
    /// </summary>
    public void ButtonLanguage(int language)
    {
        if (ManagerBase<ManagerData>.Instance.dataLanguage.GetSystemLanguage() == ((SystemLanguage)language).ToString())
            return;

        ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
        ManagerBase<ManagerData>.Instance.dataLanguage.SetSystemLanguage((SystemLanguage)language);
        ShowLanguageIndex();
        FarmController.Instance.uITip.AddTip(TipType.ChangeLanguage, CropType.Crop1, ManagerBase<ManagerData>.Instance.dataLanguage.GetSystemLanguage().ToString());
        print("ChangeLanguge" + (SystemLanguage)language);
    }

    /// <summary>
    /// Exactly one entry is shown, the one whose position equals the stored index. If the index is
    /// outside the array, every entry stays hidden.
    /// </summary>
    void ShowLanguageIndex()
    {
        int index = ManagerBase<ManagerData>.Instance.dataLanguage.GetLanguageIndex();
        for (int i = 0; i < LanguagesArray.Length; i++)
        {
            LanguagesArray[i].SetActive(i == index);
        }
    }
}
