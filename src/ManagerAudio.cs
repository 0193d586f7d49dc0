/*
 * Plays music and sound effects through two child AudioSources: the first found plays music and
 * the second plays sounds. Clips are loaded from Resources by enum name on first use and cached in
 * dictionaries. Both volumes are read from saved data on each play.
 */
using UnityEngine;
using System.Collections.Generic;
public class ManagerAudio : ManagerBase<ManagerAudio>
{
    private AudioSource musicSource;
    private AudioSource soundSource;
    private Dictionary<MusicName, AudioClip> musicClips;
    private Dictionary<SoundName, AudioClip> soundClips;

    protected override void OnInitialized()
    {
        // Child order decides the roles, so the prefab needs at least two AudioSources in that
        // order.
        musicSource = GetComponentsInChildren<AudioSource>()[0];
        musicSource.volume = ManagerData.Instance.dataVolume.GetMusicVolume();

        soundSource = GetComponentsInChildren<AudioSource>()[1];

        soundClips = new Dictionary<SoundName, AudioClip>();
        musicClips = new Dictionary<MusicName, AudioClip>();
    }

    internal void PlaySound(SoundName soundName)
    {
        if (!soundClips.ContainsKey(soundName))
        {
            // Loaded from "AudioClip/Clip/" plus the enum name, and cached even if the load
            // returns null.
            soundClips.Add(soundName, Resources.Load<AudioClip>("AudioClip/Clip/" + soundName.ToString()));
        }
        soundSource.volume = ManagerData.Instance.dataVolume.GetSoundVolume();
        soundSource.PlayOneShot(soundClips[soundName], ManagerData.Instance.dataVolume.GetSoundVolume());
    }

    internal void PlayMusic(MusicName musicName)
    {
        if (!musicClips.ContainsKey(musicName))
        {
            musicClips.Add(musicName, Resources.Load<AudioClip>("AudioClip/Music/" + musicName.ToString()));
        }
        musicSource.volume = ManagerData.Instance.dataVolume.GetMusicVolume();
        // The clip changes only when the current clip's asset name differs from the enum name.
        // Requesting the playing track again therefore leaves it running.
        if (musicSource.clip == null || musicSource.clip.name != musicName.ToString())
        {
            musicSource.clip = musicClips[musicName];
            // No Play call is made; switching the source off and on is the only thing done to
            // start the new clip.
            musicSource.enabled = false;
            musicSource.enabled = true;
        }
    }
}
