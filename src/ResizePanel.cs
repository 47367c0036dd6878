/*
 * Sizes the attached RectTransform to a 1920-wide box with the screen's aspect ratio.
 */
using UnityEngine;

public class ResizePanel : MonoBehaviour
{
    void Start()
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(1920, (float)Screen.height / Screen.width * 1920);

    }
}
