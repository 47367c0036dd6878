/*
 * Drives a seagull that idles, and can also walk, until the player comes near or a ball hits it,
 * and then it takes off and flies away. Each random one-shot clip registers a Complete handler
 * that starts the next clip, and FixedUpdate moves the bird according to the state those clips
 * set. Taking off switches the state to FLYING, which ends the clip chain. Leaving the screen
 * horizontally deactivates the object, and ResetState restores its position, clip and state.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using Commons;

public class SeagullController : SeagullAnimController
{
    /// <summary>
    /// Extra margin in world units beyond the corner limits before a flying seagull counts as off
    /// screen.
    /// </summary>
    private const int CAMERA_BOUNDS_OFFSET = 1;
    private const float WALKING_SPEED = 0.5f;

    public enum States
    {
        IDLE, IDLE_MOVING, FLYING,
    }

    [Header("Disappear boundaries")]
    [SerializeField] private Transform lowerLeftCornerLimit;
    [SerializeField] private Transform upperRightCornerLimit;

    [SerializeField] private bool walkEnabled;
    [SerializeField] private Transform leftWalkLimit;
    [SerializeField] private Transform rightWalkLimit;

    /// <summary>
    /// Stays zero until the take-off clip completes, so a bird that is taking off stays in place.
    /// </summary>
    private Vector2 flyingSpeed;
    /// <summary>
    /// Seconds of climbing flight left before the flight path flattens to horizontal.
    /// </summary>
    private float timeToTurn;
    private float walkingSpeed;

    private States currentState;

    private PlayerPositionInterface player;

    /// <summary>
    /// The animation state is cached before InitStartState, which queues the first clip on it.
    /// </summary>
    void Start() {
        spineAnimationState = skeletonAnimation.AnimationState;
        player = FindObjectOfType<ZuckoController>();

        InitStartState();
        
        if(walkEnabled) {
            if(leftWalkLimit == null || rightWalkLimit == null) {
                Debug.LogError("Missing walk limits, seagull will go anywhere!!!");
            }
        }
    }

    private void InitStartState() {
        // The first idle clip starts after a random delay of 0 to 2 s, so several seagulls don't
        // move in step; its completion starts the random clip chain.
        var trackEntry = spineAnimationState.AddAnimation(0, idle3AnimationName, false, UnityEngine.Random.Range(0f, 2f));
        trackEntry.Complete += delegate (Spine.TrackEntry entry) {
            DecideNextLoop();
        };

        flyingSpeed = Vector2.zero;
        currentState = States.IDLE;
    }

    void FixedUpdate() {
        switch(currentState) {
            case States.FLYING:
                if(flyingSpeed.magnitude > 0) {
                    Vector2 delta = flyingSpeed * Time.fixedDeltaTime;
                    transform.position += new Vector3(delta.x, delta.y, 0);

                    timeToTurn -= Time.fixedDeltaTime;
                    if(timeToTurn < 0) {
                        // Keeps the horizontal direction and the full speed but drops the vertical
                        // part, so (1.8, 2.4) becomes (3, 0); setting 1000 s keeps this from
                        // firing again.
                        flyingSpeed = new Vector2(((flyingSpeed.x < 0) ? -1 : 1) * flyingSpeed.magnitude, 0);
                        timeToTurn = 1000;
                    }

                    //Check if seagull flew out of the screen so it can be disabled
                    if(transform.position.x > upperRightCornerLimit.position.x + CAMERA_BOUNDS_OFFSET
                       || transform.position.x < lowerLeftCornerLimit.position.x - CAMERA_BOUNDS_OFFSET) {
                        // Only the x coordinate is compared with the limits, so climbing past the
                        // top does not deactivate the bird.
                        gameObject.SetActive(false);
                    }

                }
                break;
            case States.IDLE:
                // Flies off once the player is closer than 1.2 world units.
                if( (transform.position - player.getPosition()).magnitude < 1.2f) {
                    flyOff();
                }
                break;
            case States.IDLE_MOVING:
                if((transform.position - player.getPosition()).magnitude < 1.2f) {
                    flyOff();
                } else {
                    transform.position += Vector3.right * walkingSpeed * Time.fixedDeltaTime;
                    // Past either limit the speed changes sign, so the next step moves the bird
                    // back inside and it turns to face the new direction.
                    if(transform.position.x > rightWalkLimit.position.x
                        || transform.position.x < leftWalkLimit.position.x) {
                        walkingSpeed *= -1;
                        setOrientation(walkingSpeed > 0);
                    }
                }
                break;
        }
    }

    public override void ResetState() {
        transform.position = intialScenePosition;
        // The flight's flap speed is not kept for the idle and walk clips.
        spineAnimationState.TimeScale = 1;
        InitStartState();
        // Needed because flying off screen deactivates the object.
        gameObject.SetActive(true);
    }

    public void OnTriggerEnter2D(Collider2D col) {
        // The FLYING check keeps a second hit from restarting the take-off clip.
        if(col.tag.Equals(Tags.BALL) && currentState != States.FLYING) {
            flyOff();
        }
    }

    private void flyOff() {
        // Set first so that any later DecideNextLoop call returns without picking a new ground
        // clip.
        currentState = States.FLYING;
        var trackEntry = spineAnimationState.SetAnimation(0, startFlightAnimationName, false);
        trackEntry.Complete += delegate (Spine.TrackEntry entry) {
            // Velocity is picked when the take-off clip ends: x is 0.2 to 1 with a random sign, y
            // is 0.5 to 1 so the bird always climbs, then the vector is normalized and scaled to 2
            // to 4. For example, (0.6, 0.8) is already unit length and with scale 3 becomes (1.8,
            // 2.4); the clip TimeScale is then 0.5 + 3/5 = 1.1, so faster birds flap faster.
            float orientation = Random.value > 0.5f ? 1 : -1;
            
            flyingSpeed = new Vector2(Random.Range(0.2f, 1) * orientation, Random.Range(0.5f, 1));
            flyingSpeed.Normalize();
            flyingSpeed *= Random.Range(2f, 4f);
            setOrientation(flyingSpeed.x > 0);
            timeToTurn = Random.Range(0.5f, 1);

            spineAnimationState.TimeScale = 0.5f + flyingSpeed.magnitude / 5;
        };
        // Queued behind the take-off clip, so the flight loop starts with no delay once take-off
        // ends.
        spineAnimationState.AddAnimation(0, flightLoopAnimationName, true, 0f);
    }

    private void setOrientation(bool forward) {
        transform.localScale = forward ? CommonConstants.HORIZONTAL_FORWARD_ORIENTATION : CommonConstants.HORIZONTAL_BACKWARD_ORIENTATION;
    }

    /// <summary>
    /// Picks the next ground clip at random and registers itself on that clip's completion, which
    /// keeps the loop going until the bird flies.
    /// </summary>
    void DecideNextLoop() {
        if (currentState == States.FLYING) {
            // If in fly mode dont change back
            return;
        }

        Spine.TrackEntry trackEntry;
        // Range with int bounds excludes the upper bound, so this picks 0 to 2 (idle only), or 0
        // to 4 when walking is enabled, giving walks a 2 in 5 chance.
        switch(UnityEngine.Random.Range(0, 3 + (walkEnabled ? 2 : 0))) {
            case 0:
                trackEntry = spineAnimationState.SetAnimation(0, idle1AnimationName, false);
                currentState = States.IDLE;
                break;
            case 1:
                trackEntry = spineAnimationState.SetAnimation(0, idle2AnimationName, false);
                currentState = States.IDLE;
                break;
            case 2:
                trackEntry = spineAnimationState.SetAnimation(0, idle3AnimationName, false);
                currentState = States.IDLE;
                break;
            case 3:
                trackEntry = spineAnimationState.SetAnimation(0, walk1AnimationName, false);
                currentState = States.IDLE_MOVING;
                // The walk direction is chosen at random each time a walk clip starts.
                walkingSpeed = WALKING_SPEED * (UnityEngine.Random.value > 0.5f ? 1 : -1);
                setOrientation(walkingSpeed > 0);
                break;
            case 4:
                trackEntry = spineAnimationState.SetAnimation(0, walk2AnimationName, false);
                currentState = States.IDLE_MOVING;
                walkingSpeed = WALKING_SPEED * (UnityEngine.Random.value > 0.5f ? 1 : -1);
                setOrientation(walkingSpeed > 0);
                break;
            default:
                trackEntry = spineAnimationState.SetAnimation(0, idle1AnimationName, false);
                currentState = States.IDLE;
                break;
        }

        trackEntry.Complete += delegate (Spine.TrackEntry entry) {
            DecideNextLoop();
        };
    }
}
