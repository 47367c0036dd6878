/*
 * Logs this object's name with the touch phase when OnTouchDown, OnTouchMoved or OnTouchUp runs on
 * it, ignoring the positions.
 */
using UnityEngine;

public class TestRaycast : MonoBehaviour {

    private void OnTouchDown(Vector2 screenLocalPosition) {
        Debug.Log("OnTouchDown" + gameObject.name);
    }

    private void OnTouchMoved(Vector2 pos) {

        Debug.Log("OnTouchMoved" + gameObject.name);
    }

    private void OnTouchUp(Vector2 screenLocalPosition) {
        Debug.Log("OnTouchUp" + gameObject.name);
    }
}
