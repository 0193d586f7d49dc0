/*
 * Settings panel that shows the sound and music on/off state from the stored volumes and toggles
 * each between 0 and 1. It also shows a flag sprite for the current language and opens the
 * language, rate and share actions. Init subscribes to the language-change event, so the flag
 * follows changes made elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSetting : PanelBase
{
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject musicOn;
    public GameObject musicOff;

    public Sprite[] languages;
    public Image languageImg;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelSetting;

        ChangeNationalFlag();
        ManagerData.Instance.dataLanguage.OnLanguageChange += ChangeNationalFlag;
    }

    internal override void OnEnter()
    {
        base.OnEnter();

        ShowVolume();
    }


    /// <summary>
    /// Volumes are read as 0 or 1; each on/off pair shows the object matching the stored value.
    /// </summary>
    private void ShowVolume()
    {
        soundOn.SetActive(ManagerData.Instance.dataVolume.GetSoundVolume() == 1);
        soundOff.SetActive(ManagerData.Instance.dataVolume.GetSoundVolume() == 0);
        musicOn.SetActive(ManagerData.Instance.dataVolume.GetMusicVolume() == 1);
        musicOff.SetActive(ManagerData.Instance.dataVolume.GetMusicVolume() == 0);
    }

    public void ButtonSound()
    {
        // Flips 0 to 1 and any other value to 0, then redraws the icons.
        ManagerData.Instance.dataVolume.SetSoundVolume(ManagerData.Instance.dataVolume.GetSoundVolume() == 0 ? 1 : 0);
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ShowVolume();
    }

    public void ButtonMusic()
    {
        ManagerData.Instance.dataVolume.SetMusicVolume(ManagerData.Instance.dataVolume.GetMusicVolume() == 0 ? 1 : 0);
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerAudio.Instance.PlayMusic(MusicName.BGM);
        ShowVolume();
    }

    public void ButtonLanguage()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelLanguage);
    }

    public void ButtonGood()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelRate);
        SystemPorting.OpenGood();
    }

    public void ButtonShare()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        SystemPorting.OpenShare();
    }

    private void ChangeNationalFlag()
    {
        // The sprite array is indexed by language index, so it needs one entry per language in
        // that order.
        languageImg.sprite = languages[ManagerData.Instance.dataLanguage.GetLanguageIndex()];
    }
}
