using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The persistent canvas: it survives scene loads, and a later copy destroys itself.
/// </summary>
public class DontDestroyCanvas : MonoBehaviour
{
    public const string PRELOAD_SCENE = "Preload";

    private static DontDestroyCanvas instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Starts the game over from the preload scene. Everything that survives scene loads is
    /// destroyed first, so the preload scene creates it anew; destroyed singletons compare equal to
    /// null, so the new ones take their place.
    /// </summary>
    public static void ResetingGame()
    {
        SoundManager soundManager = FindObjectOfType<SoundManager>();
        if (soundManager != null)
        {
            // Clears the sound manager's instance at once; its object, with its sources, goes too.
            GameObject soundObject = soundManager.gameObject;
            SoundManager.DestroySoundManager();
            Destroy(soundObject);
        }
        DestroyObjectOf(AchievementManager.instance);
        DestroyObjectOf(CloudSyncManager.instance);
        DestroyObjectOf(LocalizationManager.instance);
        DestroyObjectOf(SceneSwitcher.instance);
        DestroyObjectOf(Radio.instance);
        DestroyObjectOf(instance);
        SceneManager.LoadScene(PRELOAD_SCENE);
    }

    private static void DestroyObjectOf(Component component)
    {
        if (component != null)
        {
            Destroy(component.gameObject);
        }
    }
}
