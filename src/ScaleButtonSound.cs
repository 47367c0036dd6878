/*
 * Vertical 0–1 slider. SetPos clamps the value and places the handle that fraction of the rect's
 * height up. SetCoordinates turns the pointer position into local space, clamps it, notifies
 * posChange and then moves the handle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScaleButtonSound : MonoBehaviour
{
    private float pos;
    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private Image handle;
    public System.Action<float> posChange;

    public void SetPos(float newPos)
    {
        pos = Mathf.Clamp(newPos, 0, 1);
        // Example: a height of 200 and pos 0.25 put the handle 50 units up.
        handle.rectTransform.anchoredPosition = Vector2.up * rectTransform.sizeDelta.y * pos;
    }

    public void SetCoordinates(BaseEventData data)
    {
        float touchPos = Mathf.Clamp(CalcualteRectPos(data.currentInputModule.input.mousePosition).y / rectTransform.sizeDelta.y, 0, 1);

        if (posChange != null)
        {
            posChange(touchPos);
        }

        SetPos(touchPos);
    }

    private Vector2 CalcualteRectPos(Vector2 screenPos)
    {
        Vector2 localPos = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, null, out localPos);

        return localPos;
    }
}
