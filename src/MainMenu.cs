using UnityEngine;

/// <summary>
/// The main menu panel. The first instance stays the instance.
/// </summary>
public class MainMenu : FadePanel
{
    public static MainMenu instance;

    [SerializeField] private FadePanel radioPanel;
    [SerializeField] private WikiPanel wikiPanel;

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
    /// Opens the wiki on the current level's page; the level select behind it takes no touches
    /// until the wiki closes.
    /// </summary>
    public void OpenWiki()
    {
        InGameGui.instance.DisableFullScreenScroll();
        wikiPanel.ShowWIki(SceneSwitcher.instance.GetCurrentLevel());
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
