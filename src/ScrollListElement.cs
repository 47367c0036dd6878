/*
 * Base for entries of the scroll lists. It exposes the size and anchored position of the element's
 * RectTransform for layout, and tests screen points against the whole element and against an
 * optional button area. Subclasses define Clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ScrollListElement : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private RectTransform buttonRect;

    public abstract void Clicked();

    public void SetSize(Vector2 size)
    {
        rectTransform.sizeDelta = size;
    }

    public Vector2 GetSize()
    {
        return rectTransform.sizeDelta;
    }

    public void SetPosition(Vector2 position)
    {
        rectTransform.anchoredPosition = position;
    }

    public Vector2 GetPosition()
    {
        return rectTransform.anchoredPosition;
    }

    public bool IsInButton(Vector2 screenPos)
    {
        // An element with no button area never reports a button hit.
        if (buttonRect == null)
        {
            return false;
        }
        return RectTransformUtility.RectangleContainsScreenPoint(buttonRect, screenPos);
    }

    public bool IsInRect(Vector2 screenPos)
    {
        if (rectTransform == null)
        {
            return false;
        }

        return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPos);
    }
}
