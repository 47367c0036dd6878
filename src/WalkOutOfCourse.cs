/*
 * Walks the player character to this object's position, then calls the optional callback once it
 * arrives.
 */
using UnityEngine;

public class WalkOutOfCourse : MonoBehaviour {
    private ZuckoController player;
    private void Start() {
        player = FindObjectOfType<ZuckoController>();
    }
    public void WalkOut(System.Action callback) {
        player.MoveZuckoTo(transform.position, () =>
        {
            if (callback != null) callback();
        });
    }
}
