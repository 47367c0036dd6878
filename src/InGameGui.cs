using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game GUI on the persistent canvas: the open menu button, the shot indicator, the story
/// splash, the main menu and the level select scroll behind the menu panels. The first instance
/// stays the instance, so a copy that is being destroyed never takes over.
/// </summary>
public class InGameGui : MonoBehaviour
{
    public static InGameGui instance;

    /// <summary>
    /// Rects of the menu buttons; touches that start on them never drag a scroll.
    /// </summary>
    public RectTransform[] buttonLisctForScrolls;

    [SerializeField] private AnimatedButtons openMenuButton;
    [SerializeField] private ShootIndicator shootIndicator;
    [SerializeField] private SelectLevelScroll fullScreenScroll;
    [SerializeField] private MainMenu mainMenu;
    [SerializeField] private AnimatedButtons menuButtons;

    [Header("Story splash")]
    [SerializeField] private FadePanel storySplash;
    [SerializeField] private Image splashBackground;
    [SerializeField] private GameObject[] storyPages;

    private bool openMenuButtonShown;
    // What the input last asked for the button: whether its state lets the menu open.
    private bool inputFree;
    private bool menuOpen;
    private bool levelSelectReady;
    private InputManager input;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Only a change of state animates the button, since the input calls this on every state
    /// switch. While the menu is open the button stays, as it closes the menu.
    /// </summary>
    public void SetOpenMenuButtonActive(bool active)
    {
        inputFree = active;
        if (menuOpen || active == openMenuButtonShown)
        {
            return;
        }
        openMenuButtonShown = active;
        if (active)
        {
            openMenuButton.AnimateShow();
        }
        else
        {
            openMenuButton.AnimateHide();
        }
    }

    /// <summary>
    /// Puts the indicator at the ball's screen position in canvas units (its parent sits at the
    /// screen's bottom-left corner), turns it to the shot angle and stretches it along x by the
    /// power.
    /// </summary>
    public void SetShootIndicator(Vector3 screenPos, float power, float angle)
    {
        Transform indicator = shootIndicator.transform;
        shootIndicator.gameObject.SetActive(true);
        indicator.localPosition = new Vector3(screenPos.x, screenPos.y, 0) / CanvasScalerScript.scaleFactor;
        indicator.localEulerAngles = new Vector3(0, 0, angle);
        indicator.localScale = new Vector3(power, 1, 1);
    }

    public void DisableShootIndicator()
    {
        shootIndicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// After the first stop in the guide the menu button comes in, so the extra step can point to
    /// it, but only while the level's input is free: a stop in the hole or before a walk keeps it
    /// out.
    /// </summary>
    public void CameraPanFinishedGuide()
    {
        SetOpenMenuButtonActive(inputFree);
    }

    /// <summary>
    /// Covers the screen with the splash in the dark or light colour, showing story page storyIndex
    /// when showStory is set. onCovered runs once the splash is fully in; unless keepSplash is set,
    /// the splash then fades out and is deactivated.
    /// </summary>
    public void SetUpStorySplash(bool showStory, int storyIndex, System.Action onCovered, ColorConsts.MenuColor color, bool keepSplash)
    {
        for (int i = 0; i < storyPages.Length; i++)
        {
            storyPages[i].SetActive(showStory && i == storyIndex);
        }
        splashBackground.color = color == ColorConsts.MenuColor.dark ? new Color(0, 0, 0, 1) : Color.white;
        storySplash.FadeInContent(() =>
        {
            if (onCovered != null)
            {
                onCovered();
            }
            if (!keepSplash)
            {
                storySplash.FadeOutContent(() => storySplash.gameObject.SetActive(false));
            }
        });
    }

    /// <summary>
    /// Gives touches back to the level select scroll when a settings or wiki panel closes.
    /// </summary>
    public void EnableFullScreenScroll()
    {
        fullScreenScroll.enabled = true;
    }

    /// <summary>
    /// Keeps touches on a settings or wiki panel from reaching the level select behind it.
    /// </summary>
    public void DisableFullScreenScroll()
    {
        fullScreenScroll.enabled = false;
    }

    /// <summary>
    /// The open menu button: opening takes the input away, moves the camera up to the menu and
    /// shows the main menu and the level select; closing hides them, brings the camera back and
    /// gives the input back. The button is inactive while the camera moves.
    /// </summary>
    public void OpenCloseMenu()
    {
        if (menuOpen)
        {
            CloseMenu(null);
            return;
        }
        menuOpen = true;
        openMenuButton.AnimateToInactive();
        input = FindObjectOfType<InputManager>();
        input.InputEnabledHUD(false);
        fullScreenScroll.gameObject.SetActive(true);
        fullScreenScroll.enabled = true;
        if (levelSelectReady)
        {
            fullScreenScroll.Refresh();
        }
        else
        {
            fullScreenScroll.SetUp(LoadLevel);
            levelSelectReady = true;
        }
        fullScreenScroll.SnapToElementInstant(SceneSwitcher.instance.GetCurrentLevel());
        fullScreenScroll.FadeIn();
        mainMenu.FadeInContent(null);
        menuButtons.AnimateShow();
        Camera.main.GetComponent<CameraController>().MenuSwitchCamera(offset => { }, () => openMenuButton.AnimateToActive());
    }

    /// <summary>
    /// Starts the loaded level over once the menu is closed.
    /// </summary>
    public void ResetLevel()
    {
        CloseMenu(FindObjectOfType<LevelController>().ResetLevel);
    }

    private void CloseMenu(System.Action closed)
    {
        openMenuButton.AnimateToInactive();
        HideMenu();
        Camera.main.GetComponent<CameraController>().MenuSwitchCamera(offset => { }, () =>
        {
            menuOpen = false;
            input.InputEnabledHUD(true);
            openMenuButton.AnimateToActive();
            if (closed != null)
            {
                closed();
            }
        });
    }

    private void HideMenu()
    {
        menuButtons.AnimateHide();
        mainMenu.FadeOutContent(() => mainMenu.gameObject.SetActive(false));
        fullScreenScroll.FadeOut(() => fullScreenScroll.gameObject.SetActive(false));
    }

    /// <summary>
    /// A level picked in the level select: the menu goes away and the level's own start brings the
    /// camera down from the menu height, so the button waits for its input.
    /// </summary>
    private void LoadLevel(int index)
    {
        HideMenu();
        menuOpen = false;
        SetOpenMenuButtonActive(false);
        SceneSwitcher.instance.LoadLevel(index);
    }
}
