/*
 * Keeps one background-music player and a button-click sound alive across scene loads, and stores
 * the mute and volume settings in PlayerPrefs. Awake makes the first instance the shared static
 * one and starts playback. Start then assigns the configured clip, restores the saved settings and
 * applies them again.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake to run sets this, and the menu and settings scripts reach the audio
    /// through it.
    /// </summary>
    public static AudioManager instance;
    public AudioSource bgmAudioSource;
    public AudioSource sfxbutton;

    public AudioClip bgmClip;

    private bool isPlaying;
    private bool isMuted;
    /// <summary>
    /// The chosen level is kept even while muted, so unmuting can bring it back. It stays at full
    /// volume when nothing is saved.
    /// </summary>
    private float volume = 1f;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            DontDestroyOnLoad(bgmAudioSource);
            DontDestroyOnLoad(sfxbutton);
           // Music starts here with whatever clip the AudioSource already holds; Start assigns
           // bgmClip afterwards and plays it again.
           PlayBGM();
        }
    }
    private void Start()
    {
        bgmAudioSource.clip = bgmClip;
        bgmAudioSource.loop = true;
        // This is true whenever Awake started playback, so the new clip starts from its beginning.
        if (isPlaying)
        {
            PlayBGM();
        }

        // Load mute state from PlayerPrefs
        if (PlayerPrefs.HasKey("is_muted"))
        {
            isMuted = PlayerPrefs.GetInt("is_muted") == 1;
        }

        // Load volume from PlayerPrefs
        if (PlayerPrefs.HasKey("volume"))
        {
            volume = PlayerPrefs.GetFloat("volume");
        }

        // Set mute state and volume
        SetMute(isMuted);
        SetVolume(volume);
    }

    public void PlayBGM()
    {
        bgmAudioSource.Play();
        isPlaying = true;
    }
    public void PlayButton()
    {
        sfxbutton.Play();
    }


    public void StopBGM()
    {
        bgmAudioSource.Stop();
        isPlaying = false;
    }

    public void SetMute(bool isMuted)
    {
        // Muting sets the source volume to zero rather than stopping it. For example, a volume of
        // 0.6 gives 0 when muted and 0.6 when unmuted.
        bgmAudioSource.volume = isMuted ? 0f : volume;
        this.isMuted = isMuted;

        // Save mute state to PlayerPrefs
        PlayerPrefs.SetInt("is_muted", isMuted ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void SetVolume(float volume)
    {
        // While muted, a new level is only stored and saved, and SetMute(false) applies it later.
        bgmAudioSource.volume = isMuted ? 0f : volume;
        this.volume = volume;

        // Save volume to PlayerPrefs
        PlayerPrefs.SetFloat("volume", volume);
        PlayerPrefs.Save();
    }

    public bool IsPlaying()
    {
        return isPlaying;
    }

    public bool IsMuted()
    {
        return isMuted;
    }

    public float GetVolume()
    {
        return volume;
    }
}
