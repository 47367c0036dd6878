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
    /// Shows the main menu again when the radio closes: the radio panel fades out and is
    /// deactivated while the main panel fades in.
    /// </summary>
    public void FadeInMain()
    {
        radioPanel.FadeOutContent(() => radioPanel.gameObject.SetActive(false));
        FadeInContent(null);
    }
}
