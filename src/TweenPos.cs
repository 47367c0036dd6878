using System.Collections;
using UnityEngine;

/// <summary>
/// Moves rectTransform's anchoredPosition from `from` to `to` over `time` seconds. A new Play stops
/// the running one, whose callback is then dropped.
/// </summary>
public class TweenPos : MonoBehaviour
{
    public Vector2 from;
    public Vector2 to;
    public float time;
    public RectTransform rectTransform;

    private Coroutine tweenCoroutine;

    public void Play(System.Action onFinished)
    {
        if (tweenCoroutine != null)
        {
            StopCoroutine(tweenCoroutine);
        }
        tweenCoroutine = StartCoroutine(Move(onFinished));
    }

    IEnumerator Move(System.Action onFinished)
    {
        float startTime = Time.time;
        float t = 0;
        // t is measured from the start time, so the last frame can pass 1; the end position is
        // set exactly after the loop.
        while (t < 1)
        {
            rectTransform.anchoredPosition = Vector2.Lerp(from, to, t);
            yield return null;
            t = (Time.time - startTime) / time;
        }
        rectTransform.anchoredPosition = to;
        tweenCoroutine = null;
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
