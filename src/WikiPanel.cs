/*
 * Opens the wiki at a chosen page and closes it with a fade. Pages are rebuilt on a language
 * change while the panel is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class WikiPanel : FadePanel
{
    [SerializeField]
    private Button exitButt;

    [SerializeField]
    private WikiContentLoader wikiContent;

    void Awake()
    {
        LocalizationManager.instance.onLanguageChange += ReloadText;
    }

    void OnDestroy()
    {
        LocalizationManager.instance.onLanguageChange -= ReloadText;
    }

    public void ShowWIki(int index)
    {
        AnayliticManager.ReportScreenVisit("wiki_panel");
        wikiContent.Inicalize();
        // Inicalize snaps to the furthest unlocked page, so this snap must come after it to land
        // on the requested index.
        wikiContent.SnapToElementInstant(index);
        gameObject.SetActive(true);
        wikiContent.enabled = true;
        wikiContent.RefreshContent();

    }

    void OnEnable()
    {
        // Close disables the exit button, so it is re-enabled each time the panel becomes active.
        exitButt.interactable = true;
    }

    public void Close()
    {

        FadeOutContent(() =>
        {
            gameObject.SetActive(false);
        });

        // Scrolling and the exit button stop at once, while deactivation waits for the fade to
        // finish.
        wikiContent.enabled = false;


        exitButt.interactable = false;

        InGameGui.instance.EnableFullScreenScroll();
    }

    public void ReloadText()
    {
        if (gameObject.activeInHierarchy)
        {
            wikiContent.Inicalize();
            wikiContent.RefreshContent();
        }
    }
}
