/*
 * Sizes and places a UI element through its RectTransform, so it can act as a debug marker.
 */
using UnityEngine;

public class DebugCircle : MonoBehaviour
{

    private RectTransform rectTransform;

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetRadius(float radius)
    {
        // This is fetched lazily because SetRadius or SetPosition may be called before Start has
        // run.
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        // The radius value is used as the full width and height.
        rectTransform.sizeDelta = Vector2.one * radius;
    }

    public void SetPosition(Vector2 pos)
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        rectTransform.anchoredPosition = pos;
    }
}
