/*
 * Makes one star twinkle for as long as it stays enabled. Each enable makes the image transparent,
 * then FadeIn and FadeOut alternate. Each picks a random duration between minTime and maxTime and
 * starts the other when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarFade : MonoBehaviour
{
    [SerializeField] Image img;
    [SerializeField] float minTime;
    [SerializeField] float maxTime;

    private void OnEnable()
    {
        // A zero duration applies the transparency immediately, so the first fade starts from
        // invisible.
        img.CrossFadeAlpha(0, 0, true);
        StartCoroutine(FadeIn());
    }

    public void SetPositionAndScale(Vector2 positon, float scale)
    {
        img.rectTransform.anchoredPosition = positon;
        img.transform.localScale = scale * Vector3.one;
    }

    public void ResetFade()
    {
        
    }

    IEnumerator FadeIn()
    {
        float fadeTime = Random.Range(minTime, maxTime);

        img.CrossFadeAlpha(1, fadeTime, true);
        // Waiting for the same duration as the cross-fade lets each phase finish before the next
        // begins.
        yield return new WaitForSeconds(fadeTime);
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        float fadeTime = Random.Range(minTime, maxTime);
        img.CrossFadeAlpha(0, fadeTime, true);
        yield return new WaitForSeconds(fadeTime);
        StartCoroutine(FadeIn());
    }
}
