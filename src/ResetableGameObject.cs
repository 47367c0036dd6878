/*
 * Records the object's start position in Awake so subclasses can restore it in ResetState.
 */
using UnityEngine;

public abstract class ResetableGameObject : MonoBehaviour {
    protected Vector3 intialScenePosition;
    // Use this for initialization
    void Awake () {
        intialScenePosition = transform.position;
    }

    public abstract void ResetState();

}
