/*
 * Turns the sprite mask on while the player's position is inside the collider and off otherwise,
 * or the reverse when enableIn is false.
 */
using UnityEngine;

public class MaskController : MonoBehaviour {

    private GameObject player;

    [SerializeField]
    private Collider2D collider2D;

    private SpriteMask spriteMask;

    [SerializeField]
    bool enableIn = true; 

    // Use this for initialization
    void Start () {
        spriteMask = GetComponent<SpriteMask>();
        player = FindObjectOfType<ZuckoController>().gameObject;
	}
	
	// Update is called once per frame
	void Update () {
        if (collider2D.OverlapPoint(player.transform.position))
        {
            spriteMask.enabled = enableIn;
        }
        else
        {
            spriteMask.enabled = !enableIn;
        }
	}
}
