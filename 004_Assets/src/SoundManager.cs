using UnityEngine;

/// <summary>
/// Plays sounds and music by clip name from Resources/Sounds through two AudioSources on one
/// object that survives scene loads. The mute flags are kept in PlayerPrefs, so they hold across
/// launches.
/// </summary>
public static class SoundManager
{
    private const string SoundsPath = "Sounds/";
    private const string MusicMutedKey = "MusicMuted";
    private const string SoundMutedKey = "SoundMuted";

    private static GameObject _root;
    private static AudioSource _musicSource;
    private static AudioSource _soundSource;

    /// <summary>
    /// One-shot sound; nothing plays while sounds are muted or the clip is missing.
    /// </summary>
    public static void PlaySound(string clipName)
    {
        PlaySound(Resources.Load<AudioClip>(SoundsPath + clipName));
    }

    public static void PlaySound(AudioClip clip)
    {
        if (clip != null && !GetSoundMuted())
            GetSource(ref _soundSource).PlayOneShot(clip);
    }

    /// <summary>
    /// Interface taps go through the same source and mute flag as other sounds.
    /// </summary>
    public static void PlaySoundUI(string clipName)
    {
        PlaySound(clipName);
    }

    /// <summary>
    /// Loops the clip; the same clip already playing is left running. Muted music still plays
    /// silently, so unmuting resumes it.
    /// </summary>
    public static void PlayMusic(string clipName)
    {
        var source = GetSource(ref _musicSource);
        if (source.isPlaying && source.clip != null && source.clip.name == clipName)
            return;

        var clip = Resources.Load<AudioClip>(SoundsPath + clipName);
        if (clip == null)
            return;

        source.clip = clip;
        source.loop = true;
        source.mute = GetMusicMuted();
        source.Play();
    }

    public static void StopMusic()
    {
        if (_musicSource != null)
            _musicSource.Stop();
    }

    public static bool GetMusicMuted()
    {
        return PlayerPrefs.GetInt(MusicMutedKey, 0) == 1;
    }

    public static void SetMusicMuted(bool isMuted)
    {
        PlayerPrefs.SetInt(MusicMutedKey, isMuted ? 1 : 0);
        PlayerPrefs.Save();
        if (_musicSource != null)
            _musicSource.mute = isMuted;
    }

    public static bool GetSoundMuted()
    {
        return PlayerPrefs.GetInt(SoundMutedKey, 0) == 1;
    }

    public static void SetSoundMuted(bool isMuted)
    {
        PlayerPrefs.SetInt(SoundMutedKey, isMuted ? 1 : 0);
        PlayerPrefs.Save();
        if (_soundSource != null)
            _soundSource.mute = isMuted;
    }

    private static AudioSource GetSource(ref AudioSource source)
    {
        if (source == null)
        {
            if (_root == null)
            {
                _root = new GameObject("SoundManager");
                Object.DontDestroyOnLoad(_root);
            }
            source = _root.AddComponent<AudioSource>();
        }
        return source;
    }
}
