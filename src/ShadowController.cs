/*
 * Fades a shadow sprite's alpha over 0.3 seconds. fadeIn places the shadow and reattaches it to
 * the parent it had at Start, and fadeOut detaches it so it stays put in the world while fading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowController : MonoBehaviour {
    SpriteRenderer spriteRenderer;

    Transform realParent;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        realParent = transform.parent;
    }

    public void fadeIn(Vector3 position) {
        transform.position = position;
        transform.parent = realParent;
        StartCoroutine(AnimateAlphaToCourutine(1));
    }

    public void fadeOut() {
        transform.parent = null;
        StartCoroutine(AnimateAlphaToCourutine(0));
    }

    IEnumerator AnimateAlphaToCourutine( float alpha) {
        float startTime = Time.time;
        float startAlpha = spriteRenderer.color.a;
        float moveTime = 0.3f;
        while (Time.time - startTime < moveTime) {
            float currentAlpha = Mathf.Lerp(startAlpha,alpha, (Time.time - startTime) / moveTime);
            Color color = spriteRenderer.color;
            color.a = currentAlpha;
            spriteRenderer.color = color;
            yield return new WaitForEndOfFrame();
        }
        // Setting the target alpha after the loop gives the exact end value, since the last frame
        // inside the loop stops short of it.
        Color endColor = spriteRenderer.color;
        endColor.a = alpha;
        spriteRenderer.color = endColor;
    }
}
