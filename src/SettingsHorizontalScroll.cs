/*
 * Full-screen, snapping version of the horizontal swipe scroll, with getters for content position,
 * content size and viewport size.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsHorizontalScroll : SwipeScrollHorizontal
{
    [SerializeField]
    private RectTransform[] allButtons;

    void Start()
    {
        Debug.Log("STARTS ?? S?A ?");
    }

    public void SetButtons()
    {
        // Touches that begin over any of these rects are skipped by the swipe handling.
        buttonRects = allButtons;
    }

    protected override bool IsFullscreenAndSnap()
    {
        return true;
    }

    public Vector2 GetContentPos()
    {
        return content.anchoredPosition;
    }

    public Vector2 GetContentSize()
    {
        return content.sizeDelta;
    }

    public Vector2 GetRectSize()
    {
        return rectTransform.sizeDelta;
    }
}
