using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game GUI on the persistent canvas: the open menu button, the shot indicator, the story
/// splash and the level select scroll behind the menu panels. The first instance stays the
/// instance, so a copy that is being destroyed never takes over.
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
    [SerializeField] private SwipeScrollHorizontal fullScreenScroll;

    [Header("Story splash")]
    [SerializeField] private FadePanel storySplash;
    [SerializeField] private Image splashBackground;
    [SerializeField] private GameObject[] storyPages;

    private bool openMenuButtonShown;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Only a change of state animates the button, since the input calls this on every state
    /// switch.
    /// </summary>
    public void SetOpenMenuButtonActive(bool active)
    {
        if (active == openMenuButtonShown)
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
    /// it.
    /// </summary>
    public void CameraPanFinishedGuide()
    {
        SetOpenMenuButtonActive(true);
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
}
