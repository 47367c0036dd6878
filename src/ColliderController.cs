/*
 * Starts the collider in the opposite state to enableOrDisable, then sets it to enableOrDisable
 * whenever the ball enters this trigger.
 */
using UnityEngine;

public class ColliderController : MonoBehaviour
{

    [SerializeField]
    private Collider2D myCollider2D;

    [SerializeField]
    bool enableOrDisable;

    // Use this for initialization
    void Start ()
    {
        myCollider2D.enabled = !enableOrDisable;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.BALL))
        {
            myCollider2D.enabled = enableOrDisable;
        }
    }
}
