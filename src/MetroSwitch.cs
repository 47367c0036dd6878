/*
 * Handles a metro scene switch that the ball triggers on the train roof. A ball entering the
 * trigger moves bottomLeft, turns on the reverb zone and stops the radio, and Update turns both
 * back once the player passes the exit marker. The control moves topRight and the flag to their
 * second positions, disables both safe colliders, and runs a cinematic camera move that ends with
 * the boy preparing and running away. It also walks the player to the ball before ControlFinished.
 * Start records the original positions so that ResetState can restore them.
 */
using UnityEngine;

public class MetroSwitch : ControlObjectFinished
{
    /// <summary>
    /// Z depth passed to the cinematic camera move.
    /// </summary>
    private const float desiredZ = -22;

    [SerializeField]
    private Transform bottomLeft;

    [SerializeField]
    private Transform topRight;

    [SerializeField]
    private Transform secondBottomLeft;

    [SerializeField]
    private Transform secondTopRight;

    [SerializeField]
    private Collider2D safeCollider1;

    [SerializeField]
    private Collider2D safeCollider2;

    [SerializeField]
    private GameObject flag;

    [SerializeField]
    private Transform secondFlagPosition;

    [SerializeField]
    private Collider2D trainRoof;

    [SerializeField]
    private Transform bestCameraTransform;

    [SerializeField]
    private AudioReverbZone reverbZone;

    [SerializeField]
    private Transform exitPosition;

    private bool switchOccured;

    private ZuckoController player;

    private CameraController camController;

    private TheBall ball;

    private MetroBoy boy;

    private Vector3 initialTopRightPosition;
    private Vector3 initialFlagPosition;
    /// <summary>
    /// Holds bottomLeft's start position.
    /// </summary>
    private Vector3 initialBottomLeftPosition;

    // Use this for initialization
    void Start()
    {
        switchOccured = false;
        player = FindObjectOfType<ZuckoController>();
        ball = FindObjectOfType<TheBall>();
        camController = Camera.main.GetComponent<CameraController>();
        boy = FindObjectOfType<MetroBoy>();
        initialTopRightPosition = topRight.position;
        initialFlagPosition = flag.transform.position;
        initialBottomLeftPosition = bottomLeft.position;
        reverbZone.enabled = false;
    }

    public override void ResetState()
    {
        switchOccured = false;
        safeCollider1.enabled = true;
        safeCollider2.enabled = true;
        topRight.position = initialTopRightPosition;
        bottomLeft.position = initialBottomLeftPosition;
        flag.transform.position = initialFlagPosition;
        // The radio restarts only when the reverb was on, matching the earlier stop.
        if (reverbZone.enabled)
        {
            Radio.instance.StartWithInterfirence();
            reverbZone.enabled = false;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // switchOccured blocks this once the control has run, so a reset is needed to repeat it.
        if (other.tag.Equals(Tags.BALL) && !switchOccured)
        {
            bottomLeft.position = secondBottomLeft.position;
            reverbZone.enabled = true;
            Radio.instance.StopWithInterfirence();
        }
    }

    public override bool IsControlObjectTriggered(Collider2D col)
    {
        // This checks the ball's position, not the collider passed in.
        return !switchOccured && trainRoof.OverlapPoint(ball.transform.position);
    }

    public override void ExecuteControl()
    {
        topRight.position = secondTopRight.position;
        flag.transform.position = secondFlagPosition.position;
        switchOccured = true;
        safeCollider1.enabled = false;
        safeCollider2.enabled = false;
        camController.GoToCinematicView(bestCameraTransform.position, desiredZ, 2f, () =>
        {
            boy.GetReadyToRun(() => {
                // RunAway is called by name 2.75 seconds after the boy is ready.
                boy.Invoke("RunAway", 2.75f);
            });
        });
        zucko.MoveToBall(ball.transform.position, ControlFinished);
    }

    void Update()
    {
        if (reverbZone.enabled)
        {
            if (zucko.getPosition().x > exitPosition.position.x)
            {
                reverbZone.enabled = false;
                Radio.instance.StartWithInterfirence();
            }
        }
    }
}
