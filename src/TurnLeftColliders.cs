/*
 * Collects the BoxCollider2D of each direct child once in Awake, then reports whether a point lies
 * inside any of them, returning at the first hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurnLeftColliders : MonoBehaviour {
    List<BoxCollider2D> colliders;
    void Awake() {
        colliders = new List<BoxCollider2D>();
        for (int i = 0; i < gameObject.transform.childCount; i++) {
            colliders.Add(gameObject.transform.GetChild(i).GetComponent<BoxCollider2D>());
        }
    }

    public bool ShouldTurnLeft(Vector2 position) {
        foreach(BoxCollider2D collider in colliders) {
            if(collider.OverlapPoint(position)) {
                return true;
            }
        }
        return false;
    }

}
