/*
 * Switches underground audio by comparing the player's x position with a limit marker each frame.
 * Moving right of the limit enables the reverb zone and stops the radio, and moving back left
 * reverses both.
 */
using UnityEngine;

public class EnteringUndergroundController : ResetableGameObject {

    [SerializeField] private AudioReverbZone reverbZone;
    [SerializeField] private ZuckoController zucko;
    [SerializeField] private Transform undergroundLimit;

    public override void ResetState() {
        // The radio is restarted only if the reverb was on, which keeps it paired with the earlier
        // stop call.
        if (reverbZone.enabled) {
            Radio.instance.StartWithInterfirence();
            reverbZone.enabled = false;
        }
    }

    // Use this for initialization
    void Start () {
        reverbZone.enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (reverbZone.enabled && zucko.getPosition().x < undergroundLimit.position.x)
        {
            reverbZone.enabled = false;
            Radio.instance.StartWithInterfirence();
            return;
        }

        if (!reverbZone.enabled && zucko.getPosition().x > undergroundLimit.position.x)
        {
            reverbZone.enabled = true;
            Radio.instance.StopWithInterfirence();
        }
    }
}
