/*
 * Animates a button between an active and an idle look. When clickable is set, SetActiveState
 * makes the Button non-interactable while active and starts changeColor, which blends the image
 * toward dark orange (active) or light blue (idle) over animationTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorLerbButton : MonoBehaviour
{
    [SerializeField]
    protected Image buttonImage;
    [SerializeField]
    private Button button;
    [SerializeField]
    protected bool clickable;

    private Coroutine colorCoroutine;
    private float animationTime = 0.7f;

    public void SetActiveState(bool active)
    {
        if (clickable)
        {
            button.interactable = !active;
            // Stopping the running blend keeps two coroutines from writing the color, and the new
            // blend starts from the mid-transition color.
            if (colorCoroutine != null)
                StopCoroutine(colorCoroutine);

            colorCoroutine = StartCoroutine(changeColor(active ? ColorConsts.darkOrange : ColorConsts.lightBlue));
        }
        
    }

    private IEnumerator changeColor(Color targetColor)
    {
        Color startColor = buttonImage.color;
        float startTime = Time.time;
        float t = (Time.time - startTime) / animationTime;
        while (t < 1)
        {
            buttonImage.color = Color.Lerp(startColor, targetColor,t);
            yield return null;
            // t is elapsed time over 0.7 s, so at 0.35 s the color is halfway.
            t = (Time.time - startTime) / animationTime;
        }
        buttonImage.color = targetColor;
    }
}
