/*
 * Fades a text element in and then out once, starting when the object starts. The alpha is set to
 * zero instantly, faded up over fadeInTime, and faded back down after a pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeInOutText : MonoBehaviour {

    [SerializeField]
    private Text fadeText;
    [SerializeField]
    private float fadeInTime = 1.8f;
    [SerializeField]
    private float fadeOutDelayTime = 2;
    [SerializeField]
    private float fadeOutTime = 0.5f;

    private void Start()
    {
        fadeText.CrossFadeAlpha(0f, 0f, true);
        StartCoroutine(fadeinText());
    }

    private IEnumerator fadeinText()
    {
        fadeText.CrossFadeAlpha(1f, fadeInTime, true);
        // CrossFadeAlpha does not block, so the wait covers both the fade-in and the delay. With
        // the defaults, the fade-out begins at 3.8 s.
        yield return new WaitForSeconds(fadeInTime + fadeOutDelayTime);
        fadeText.CrossFadeAlpha(0f, fadeOutTime, true);
    }

}
