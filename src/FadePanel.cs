using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the menu panels: fades the CanvasGroup on the panel (added when missing) in and out. A
/// new content fade stops the panel's running fades, so a dropped fade-out never runs its
/// callback.
/// </summary>
public class FadePanel : MonoBehaviour
{
    protected float fadeTime = 0.3f;
    protected bool isVisible;

    private CanvasGroup canvasGroup;

    /// <summary>
    /// Activates the panel and fades it in; the callback runs when the fade finishes.
    /// </summary>
    public void FadeInContent(System.Action callback)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(FadeIn(callback));
    }

    /// <summary>
    /// The panel stays active; the callback runs when the fade finishes and may deactivate it. A
    /// panel deactivated there gets its alpha back, so activating it again shows it.
    /// </summary>
    public void FadeOutContent(System.Action callback)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOut(() =>
        {
            if (callback != null)
            {
                callback();
            }
            if (!gameObject.activeSelf)
            {
                GetCanvasGroup().alpha = 1;
            }
        }));
    }

    protected virtual IEnumerator FadeIn(System.Action callback = null)
    {
        yield return StartCoroutine(FadeInElement(GetCanvasGroup(), 0, 1, fadeTime));
        isVisible = true;
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Starts from the current alpha, so a fade-out during a fade-in does not jump.
    /// </summary>
    protected virtual IEnumerator FadeOut(System.Action callback = null)
    {
        isVisible = false;
        CanvasGroup group = GetCanvasGroup();
        yield return StartCoroutine(FadeInElement(group, group.alpha, 0, fadeTime));
        if (callback != null)
        {
            callback();
        }
    }

    protected IEnumerator FadeInElement(CanvasGroup group, float from, float to, float time)
    {
        float startTime = Time.time;
        float t = 0;
        // The last frame can pass 1, so the end alpha is set exactly after the loop.
        while (t < 1)
        {
            group.alpha = Mathf.Lerp(from, to, t);
            yield return null;
            t = (Time.time - startTime) / time;
        }
        group.alpha = to;
    }

    private CanvasGroup GetCanvasGroup()
    {
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
        return canvasGroup;
    }
}
