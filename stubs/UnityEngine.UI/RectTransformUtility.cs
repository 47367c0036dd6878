// Stand-in for UnityEngine's RectTransformUtility on the host's overlay canvas, whose world units are
// screen pixels: a rect covers its world position +- sizeDelta x lossyScale / 2.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector3 centre = rect.position;
            Vector3 scale = rect.lossyScale;
            Vector2 size = rect.sizeDelta;
            return Mathf.Abs(screenPoint.x - centre.x) <= Mathf.Abs(size.x * scale.x) / 2
                && Mathf.Abs(screenPoint.y - centre.y) <= Mathf.Abs(size.y * scale.y) / 2;
        }

        // Overlay canvas (the camera is not used): the screen point in the rect's local space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
