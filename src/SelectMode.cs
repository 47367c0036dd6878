/*
 * The intro panel. When the intro should play, it fades a disclaimer in, holds it, fades it out,
 * then hands the completion callback to the intro animation. Otherwise it uses the base FadePanel
 * fade. FadeOut runs the base fade, then invokes its callback and deactivates the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SelectMode : FadePanel {
    [SerializeField] CanvasGroup disclamer;
    [SerializeField] CanvasGroup disclamerBckg;
    [SerializeField] CanvasGroup QuateviaLogo;

    [SerializeField] IntroAnimation introAnim;

    float fadeLow = 0.2f;
    float disclamerDelay = 3f;
    float wastelandDelay = 1f;


    /// <summary>
    /// The intro panel shows itself when the menu scene starts, and the current level opens after
    /// it.
    /// </summary>
    void Start () {
        fadeTime = .5f;
        FadeInContent(() => SceneSwitcher.instance.LoadLevel(SceneSwitcher.instance.GetCurrentLevel()));
	}

    protected override IEnumerator FadeIn(System.Action callback = null)
    {
        AnayliticManager.ReportScreenVisit("intro_panel");
        Utils.TurnOffIntroIfNecesarry();
        GamePrefManager.ClearScoreForRateUs();
        if (GamePrefManager.GetShouldPlayIntro())
        {
            float disclamersfadeTime = 2f;
            QuateviaLogo.gameObject.SetActive(false);
            // The disclaimer fade-in is awaited. The background fade that follows runs alongside
            // the hold below.
            yield return StartCoroutine(FadeInElement(disclamer, 0f, 1f, disclamersfadeTime));
            StartCoroutine(FadeInElement(disclamerBckg, 1f, 0f, fadeTime));
            // A realtime wait ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(disclamerDelay);
            yield return StartCoroutine(FadeInElement(disclamer, 1f, 0f, disclamersfadeTime));
            disclamer.gameObject.SetActive(false);
            isVisible = true;
            // In this branch the callback is not invoked here. It runs only when introAnim reports
            // that its animation has finished.
            introAnim.onAnimationFinished = callback;
        }
        else
        {
            yield return StartCoroutine(base.FadeIn(callback));
        }
    }

    protected override IEnumerator FadeOut(System.Action callback = null)
    {
        // Null is passed so the callback runs after the base fade finishes and before the object
        // is disabled.
        yield return StartCoroutine(base.FadeOut(null));
        if(callback != null)
        {
            callback();
        }
        gameObject.SetActive(false);
    }
}
