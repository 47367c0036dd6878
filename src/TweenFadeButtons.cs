/*
 * Shows and hides a UI element by sliding it with a TweenPos between activePos + posOffset and
 * activePos while fading its CanvasGroup over the same 0.6 s. The callback goes to the tween, not
 * the fade. Hiding deactivates the object when the fade ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TweenFadeButtons : AnimatedButtons
{

    [SerializeField]
    private TweenPos tween;

    [SerializeField]
    private Vector2 activePos;

    [SerializeField]
    private Vector2 posOffset;

    [SerializeField]
    private CanvasGroup canvasGroup;

    private Coroutine fadeCoroutine;

    private float animateTime = 0.6f;

    public override void AnimateToActive(Action callback = null)
    {
    }

    public override void AnimateShow(Action callback = null)
    {
        gameObject.SetActive(true);

        tween.from = activePos + posOffset;
        tween.to = activePos;
        tween.time = animateTime;
        tween.Play(callback);

        // Stops the previous fade so a show and a hide don't fight. A hide stopped this way never
        // deactivates the object.
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }

        // A fade in always starts from alpha 0, so showing during a hide makes the alpha jump.
        fadeCoroutine = StartCoroutine(fadeInOut(true));
    }

    public override void AnimateHide(Action callback = null)
    {
        // StartCoroutine cannot run on an inactive object, so hiding one already hidden returns
        // early and never calls the callback.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        tween.from = activePos;
        tween.to = activePos + posOffset;
        tween.time = animateTime;
        tween.Play(callback);

        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }

        fadeCoroutine = StartCoroutine(fadeInOut(false));
    }

    public override void AnimateToInactive(Action callback = null)
    {
    }

    private IEnumerator fadeInOut(bool fadeIn)
    {

        float startTime = Time.time;
        float t = 0.0f;

        float startfade;
        float endfade;
        if (fadeIn)
        {
            startfade = 0f;
            endfade = 1f;
        }
        else
        {
            startfade = 1;
            endfade = 0f;
        }
        while (t <= 1.0f)
        {
            canvasGroup.alpha = Mathf.Lerp(startfade, endfade, t);
            yield return null;
            // t is updated after the yield, so the first frame draws the start alpha. The loop
            // ends once t passes 1, and the alpha is then set exactly.
            t = (Time.time - startTime) / animateTime;
        }

        canvasGroup.alpha = endfade;

        if (!fadeIn)
        {
            gameObject.SetActive(false);
        }
    }
}
