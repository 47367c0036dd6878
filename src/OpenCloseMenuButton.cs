/*
 * Animated menu button with two flags: isOpen means shown, and isActive means shown and clickable.
 * AnimateShow grows the center image from zero and AnimateHide shrinks it to zero. AnimateToActive
 * and AnimateToInactive act only while the button is open, moving the image between full size and
 * a smaller, faded look. Every request stops any running animation before starting its own, so
 * only one coroutine drives the image. A request that needs no change invokes its callback at
 * once, and a callback whose animation a later request stops is not invoked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OpenCloseMenuButton : AnimatedButtons
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image centerImage;
    /// <summary>
    /// True from AnimateShow until AnimateHide.
    /// </summary>
    private bool isOpen;
    /// <summary>
    /// Only meaningful while isOpen; it moves together with button.interactable.
    /// </summary>
    private bool isActive;
    private Coroutine animateCorutine;
    private const float maxScale = 1.1f;
    private const float normalScale = 1;
    private const float minScale = 0.8f;
    /// <summary>
    /// animateTime is split 80/20 into a main phase of 0.48 s and an overshoot settle of 0.12 s.
    /// </summary>
    private const float animateTime = 0.6f;

    public override void AnimateToActive(System.Action callback = null)
    {
        // Only an open, inactive button animates; in every other state the callback runs
        // immediately, so callers can chain calls without checking state.
        if (isOpen && !isActive)
        {
            if (animateCorutine != null)
            {
                StopCoroutine(animateCorutine);
            }
            animateCorutine = StartCoroutine(ScaleToActive(callback));
            // The flags change at once, not when the animation ends, so a repeated call during the
            // animation does nothing.
            isActive = true;
            button.interactable = true;
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }

    public override void AnimateShow(System.Action callback = null)
    {
        if (!isOpen)
        {
            if (animateCorutine != null)
            {
                StopCoroutine(animateCorutine);
            }
            animateCorutine = StartCoroutine(ScaleToShow(callback));
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
        // Set even when the button is already open, so showing an open but inactive button makes
        // it clickable again without replaying the grow animation.
        isActive = true;
        isOpen = true;
        button.interactable = true;
    }

    public override void AnimateHide(System.Action callback = null)
    {
        if (!isOpen)
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
        else
        {
            if (animateCorutine != null)
            {
                StopCoroutine(animateCorutine);
            }
            animateCorutine = StartCoroutine(ScaleToHide(callback));
        }
        // Hide clears both flags and disables the button at once, while the shrink is still
        // running.
        isActive = false;
        isOpen = false;
        button.interactable = false;
    }

    public override void AnimateToInactive(System.Action callback = null)
    {
        if (isOpen && isActive)
        {
            if (animateCorutine != null)
            {
                StopCoroutine(animateCorutine);
            }
            animateCorutine = StartCoroutine(ScaleToInactive(callback));
            isActive = false;
            button.interactable = false;
        }
        else
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }

    /// <summary>
    /// Shrinks from scale 1 to 0.8 and fades alpha to 0.7 over 0.48 s.
    /// </summary>
    IEnumerator ScaleToInactive(System.Action callback)
    {
        Color endColor = new Color(1, 1, 1, 0.7f);

        var startTime = Time.time;
        var t = 0f;
        var animTime = 0.8f * animateTime;

        // t comes from elapsed Time.time, so the last frame drawn inside the loop may have t below
        // 1, and the values are set exactly after the loop.
        while (t <= 1)
        {
            centerImage.transform.localScale = Vector3.one * Mathf.Lerp(normalScale, minScale, t);
            centerImage.color = Color.Lerp(Color.white, endColor, t);
            yield return null;
            t = (Time.time - startTime) / animTime;
        }

        centerImage.transform.localScale = Vector3.one * minScale;
        centerImage.color = endColor;


        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// Grows from 0.8 to the 1.1 overshoot while returning to opaque, then settles from 1.1 to 1
    /// over the remaining 0.12 s.
    /// </summary>
    IEnumerator ScaleToActive(System.Action callback)
    {
        Color startColor = new Color(1, 1, 1, 0.7f);

        var startTime = Time.time;
        var t = 0f;
        var animTime = 0.8f * animateTime;

        while (t <= 1)
        {
            centerImage.transform.localScale = Vector3.one * Mathf.Lerp(minScale, maxScale, t);
            centerImage.color = Color.Lerp(startColor, Color.white, t);
            yield return null;
            t = (Time.time - startTime) / animTime;
        }

        // t is reset for the second phase, and one frame is held at the 1.1 peak before settling.
        t = 0;
        centerImage.transform.localScale = maxScale * Vector3.one;
        yield return null;

        animTime = 0.2f * animateTime;
        startTime = Time.time;

        while (t <= 1)
        {
            centerImage.transform.localScale = Vector3.one * Mathf.Lerp(maxScale, normalScale, t);
            yield return null;
            t = (Time.time - startTime) / animTime;
        }

        centerImage.transform.localScale = normalScale * Vector3.one;
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// Same two-phase overshoot as ScaleToActive, but it starts from scale 0 and the color is set
    /// to opaque white at once.
    /// </summary>
    IEnumerator ScaleToShow(System.Action callback)
    {
        centerImage.color = Color.white;
        var startTime = Time.time;
        var t = 0f;
        var animTime = 0.8f * animateTime;

        while (t <= 1)
        {
            centerImage.transform.localScale = Vector3.one * Mathf.Lerp(0, maxScale, t);
            yield return null;
            t = (Time.time - startTime) / animTime;
        }

        t = 0;
        centerImage.transform.localScale = maxScale * Vector3.one;
        yield return null;

        animTime = 0.2f * animateTime;
        startTime = Time.time;

        while (t <= 1)
        {
            centerImage.transform.localScale = Vector3.one * Mathf.Lerp(maxScale, normalScale, t);
            yield return null;
            t = (Time.time - startTime) / animTime;
        }

        centerImage.transform.localScale = normalScale * Vector3.one;
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// The color jumps to opaque white and the scale starts from 1 whatever the current look, then
    /// shrinks to 0 over 0.48 s.
    /// </summary>
    IEnumerator ScaleToHide(System.Action callback)
    {
        centerImage.color = Color.white;
        var startTime = Time.time;
        var t = 0f;
        var animTime = 0.8f * animateTime;
        while (t <= 1)
        {
            centerImage.transform.localScale = Vector3.one * Mathf.Lerp(normalScale, 0, t);
            yield return null;
            t = (Time.time - startTime) / animTime;
        }

        centerImage.transform.localScale = Vector3.zero;
        if (callback != null)
        {
            callback.Invoke();
        }
    }
}
