/*
 * A scene-persistent singleton that owns one AudioSource. It looks up clips by SoundType, applies
 * the global volume saved in preferences, and notifies subscribers when the volume changes. A
 * second copy destroys itself in Awake, and the static helpers do nothing while no instance
 * exists.
 */
using UnityEngine;

[System.Serializable]
public class SoundClip
{
    public SoundType soundType;
    public AudioClip clip;
}
public class SoundManager : MonoBehaviour
{

    [SerializeField]
    SoundClip[] clips;
    AudioSource source;


    static SoundManager instance;

    public const ulong samples = 44100;

    public static float soundVol
    {
        get; private set;
    }

    public event System.Action<float> VolumeChange;


    [SerializeField] AtmosphereSoundController fmod;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            source = GetComponent<AudioSource>();
            DontDestroyOnLoad(gameObject);
            SetStartSound();
        }
        else
        {
            Destroy(gameObject);
        }
    }


    public static void AddToVolChange(System.Action<float> action)
    {

        if (instance != null)
        {
            instance.VolumeChange += action;
        }

    }

    public static void RemoveToVolChange(System.Action<float> action)
    {

        if (instance != null)
        {
            instance.VolumeChange -= action;
        }

    }

    /// <summary>
    /// Destroys the component, not its GameObject; OnDestroy then clears instance.
    /// </summary>
    public static void DestroySoundManager()
    {
        if (instance != null)
        {
            DestroyImmediate(instance);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }


    /// <summary>
    /// Returns the first clip with a matching type. A missing type logs an error and returns null.
    /// </summary>
    public static AudioClip GetClip(SoundType soundType)
    {
        if (instance != null)
        {
            foreach (SoundClip soundClip in instance.clips)
            {
                if (soundClip.soundType == soundType)
                {
                    return soundClip.clip;
                }
            }
            Debug.LogError("CLIP NOT FOUND " + soundType);
            return null;
        }
        return null;
    }

    /// <summary>
    /// Replaces whatever the shared source was playing, so only one such clip plays at a time.
    /// </summary>
    public static void PlayClip(SoundType soundType, bool loop = false)
    {
        if (instance != null)
        {
            instance.source.clip = GetClip(soundType);
            instance.source.loop = loop;
            instance.source.Play();
        }
    }


    private void SetStartSound()
    {
        AudioListener.volume = GamePrefManager.GetSoundVol();
    }



    /// <summary>
    /// Sets listener volume, caches it, saves it, then notifies every subscriber.
    /// </summary>
    public static void SetVolume(float vol)
    {
        AudioListener.volume = vol;
        soundVol = vol;
        GamePrefManager.SetSoundVol(vol);

        if (instance.VolumeChange != null)
        {
            instance.VolumeChange(vol);
        }

    }


}
