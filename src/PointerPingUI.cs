/*
 * Places a UI ping marker and maps a speed fraction onto the marker's animation speed and its
 * transparency.
 */
using UnityEngine;

public class PointerPingUI : MonoBehaviour
{
    [SerializeField] RectTransform rect;
    [SerializeField] Animator Animator;
    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField] float minSpeed;
    [SerializeField] float maxSpeed;
    [SerializeField] float minAlpha;
    [SerializeField] float maxAlpha;
    float speed = 1;

    public void SetPosition(Vector2 positon)
    {
        Debug.Log("SetPosition "  + positon / CanvasScalerScript.scaleFactor);
        // The position is divided by CanvasScalerScript.scaleFactor before it is used as the
        // anchored position, the same conversion the star scripts apply to screen pixels.
        rect.anchoredPosition = positon / CanvasScalerScript.scaleFactor;
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
        // Speed is treated as a 0..1 fraction. With minSpeed 0.5 and maxSpeed 2, a speed of 0.5
        // gives 0.5*1.5+0.5 = 1.25. Values outside 0..1 go past the bounds.
        Animator.speed = speed * (maxSpeed - minSpeed) + minSpeed;
        canvasGroup.alpha = speed * (maxAlpha - minAlpha) + minAlpha;
    }
}
