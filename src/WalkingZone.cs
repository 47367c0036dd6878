/*
 * Holds one zone's vertical camera ratio, limited to 0 to 1 in the inspector and starting at the
 * shared default, exposed through a getter and setter.
 */
using UnityEngine;

[System.Serializable]
public class WalkingZone : MonoBehaviour
{
    [Range(0f, 1f)]
    [SerializeField]
    private float verticalCameraRatio = DEFAULT_VERTICAL_CAMERA_RATIO;
    public static readonly float DEFAULT_VERTICAL_CAMERA_RATIO = 0.33333f;

    public float GetVerticalCameraRatio()
    {
        return verticalCameraRatio;
    }

    public void SetVeticalCameraRatio(float newRatio)
    {
        verticalCameraRatio = newRatio;
    }

}
