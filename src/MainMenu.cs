using UnityEngine;

/// <summary>
/// The main menu panel. The first instance stays the instance.
/// </summary>
public class MainMenu : FadePanel
{
    public static MainMenu instance;

    [SerializeField] private FadePanel radioPanel;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Opens the radio from the main menu: the main panel fades out and is deactivated while the
    /// radio panel fades in.
    /// </summary>
    public void FadeInRadio()
    {
        FadeOutContent(() => gameObject.SetActive(false));
        radioPanel.FadeInContent(null);
    }

    /// <summary>
    /// Shows the main menu again when the radio closes: the radio panel fades out while the main
    /// panel fades in. The radio panel stays active, so its player goes on to the next song.
    /// </summary>
    public void FadeInMain()
    {
        radioPanel.FadeOutContent(null);
        FadeInContent(null);
    }
}
