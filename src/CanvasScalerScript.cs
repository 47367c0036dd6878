using UnityEngine;

/// <summary>
/// Sits on the canvas. scaleFactor is screen pixels per canvas unit: the canvas is laid out for a
/// screen 1080 pixels high and scaled to the real height.
/// </summary>
public class CanvasScalerScript : MonoBehaviour
{
    private const float referenceHeight = 1080;

    public static float scaleFactor = 1;

    void Awake()
    {
        scaleFactor = Screen.height / referenceHeight;
    }
}
