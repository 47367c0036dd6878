/*
 * Draws two sets of four debug guide lines over the screen each frame. Each set is positioned from
 * border ratios read from the CameraController found in Start: the first set from the top, bottom,
 * left and right border ratios, the second set from the first* ratios. Each ratio is multiplied by
 * the screen size, so the lines follow resolution changes. The lines are stretched to span the
 * full screen while keeping their own thickness.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCameraLines : MonoBehaviour
{
    [SerializeField]
    private Image topLine;
    [SerializeField]
    private Image botLine;
    [SerializeField]
    private Image leftLine;
    [SerializeField]
    private Image rightLine;
    [SerializeField]
    private Image topLine2;
    [SerializeField]
    private Image botLine2;
    [SerializeField]
    private Image leftLine2;
    [SerializeField]
    private Image rightLine2;

    private CameraController cameraController;

    private void Start()
    {
        cameraController = FindObjectOfType<CameraController>();

    }

    private void Update()
    {
        // A ratio scales the screen dimension, so a topBorderRatio of 0.8 at 1080 pixels high puts
        // the line at y 864. Screen.width / 2 is integer division, so 1081 gives 540.
        topLine.rectTransform.anchoredPosition = new Vector2(Screen.width / 2, Screen.height * cameraController.topBorderRatio);
        botLine.rectTransform.anchoredPosition = new Vector2(Screen.width / 2, Screen.height * cameraController.bottomBorderRatio);
        leftLine.rectTransform.anchoredPosition = new Vector2(Screen.width * cameraController.leftBorderRatio, Screen.height / 2);
        rightLine.rectTransform.anchoredPosition = new Vector2(Screen.width * cameraController.rightBorderRatio, Screen.height / 2);

        // Both horizontal lines become screen-wide and take the top line's thickness. Likewise
        // both vertical lines become screen-tall and take the left line's width.
        botLine.rectTransform.sizeDelta = topLine.rectTransform.sizeDelta = new Vector2(Screen.width, topLine.rectTransform.sizeDelta.y);
        rightLine.rectTransform.sizeDelta = leftLine.rectTransform.sizeDelta = new Vector2(leftLine.rectTransform.sizeDelta.x, Screen.height);

        topLine2.rectTransform.anchoredPosition = new Vector2(Screen.width / 2, Screen.height * cameraController.firstTopRatio);
        botLine2.rectTransform.anchoredPosition = new Vector2(Screen.width / 2, Screen.height * cameraController.firstBottomRatio);
        leftLine2.rectTransform.anchoredPosition = new Vector2(Screen.width * cameraController.firstLeftRatio, Screen.height / 2);
        rightLine2.rectTransform.anchoredPosition = new Vector2(Screen.width * cameraController.firstRightRatio, Screen.height / 2);

        // The same stretching is applied to the second set, again copying thickness from its top
        // and left lines.
        botLine2.rectTransform.sizeDelta = topLine2.rectTransform.sizeDelta = new Vector2(Screen.width, topLine2.rectTransform.sizeDelta.y);
        rightLine2.rectTransform.sizeDelta = leftLine2.rectTransform.sizeDelta = new Vector2(leftLine2.rectTransform.sizeDelta.x, Screen.height);
    }
}
