/*
 * Keeps one persistent audio object with separate sources for music and for sound effects. Start
 * chooses the music track from MapManager.ChaosActive, then applies the mute preferences from
 * Settings. RefreshMusic can be called again to switch tracks when the mode changes. PlaySound
 * maps an integer code to a clip and a volume, and plays it on the shared effects source.
 */
using SmartLocalization;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    static public SoundManager instance = null;
    public AudioSource musicSource;
    public AudioSource soundSource;
    public AudioClip[] musicClips;
    public AudioClip bounce;
    public AudioClip click;
    public AudioClip getDiamond;
    public AudioClip changeDiamond;
    public AudioClip normalPiece;
    public AudioClip chaosPiece;
    public AudioClip star;
    public AudioClip explosion;
    public AudioClip init;
    public AudioClip transition;

    void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its own GameObject.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        RefreshMusic();
        EnableMusic(Settings.Music);
        EnableSound(Settings.Sound);
    }
    public void RefreshMusic()
    {
        // Chaos mode uses musicClips[1] and normal mode uses musicClips[0], so the array needs at
        // least two entries. Playback restarts only when the clip actually changes, so repeated
        // calls leave the current track running.
        if (MapManager.ChaosActive)
        {
            if (musicSource.clip != musicClips[1])
            {
                musicSource.clip = musicClips[1];
                musicSource.Play();
            }
        }
        else
        {
            if (musicSource.clip != musicClips[0])
            {
                musicSource.clip = musicClips[0];
                musicSource.Play();
            }
        }
    }
    public void EnableMusic(bool b)
    {
        // Muting leaves the source playing silently, so turning music back on resumes the track
        // where it is now, not from the beginning.
        musicSource.mute = !b;
    }
    public void EnableSound(bool b)
    {
        soundSource.mute = !b;
    }
    /// <summary>
    /// Codes 0 to 9 each pick a clip and a volume, and any other code plays nothing. The volume is
    /// set on the shared source, so it stays at whatever the last call chose; for example,
    /// PlaySound(1) plays the click at 0.6.
    /// </summary>
    public void PlaySound(int clip)
    {
        switch (clip)
        {
            case 0:
                soundSource.volume = 1.0f;
                soundSource.PlayOneShot(bounce);
                break;
            case 1:
                soundSource.volume = 0.6f;
                soundSource.PlayOneShot(click);
                break;
            case 2:
                soundSource.volume = 0.7f;
                soundSource.PlayOneShot(getDiamond);
                break;
            case 3:
                soundSource.volume = 0.7f;
                soundSource.PlayOneShot(changeDiamond);
                break;
            case 4:
                soundSource.volume = 0.8f;
                soundSource.PlayOneShot(chaosPiece);
                break;
            case 5:
                soundSource.volume = 0.5f;
                soundSource.PlayOneShot(normalPiece);
                break;
            case 6:
                soundSource.volume = 1.0f;
                soundSource.PlayOneShot(star);
                break;
            case 7:
                soundSource.volume = 1.0f;
                soundSource.PlayOneShot(explosion);
                break;
            case 8:
                soundSource.volume = 0.7f;
                soundSource.PlayOneShot(init);
                break;
            case 9:
                soundSource.volume = 0.5f;
                soundSource.PlayOneShot(transition);
                break;
        }
    }
}
