/*
 * Turns touch input, plus a mouse path, into shot and camera commands through one state machine
 * held in inputState. Each frame Update passes Time.deltaTime to HandleTouchInput, whose switch
 * reads the current state, inspects the touches, calls into CameraController, ZuckoController and
 * an optional GuideController, and moves on through switchInputStateTo. A press first sits in
 * DECIDING. From there a second finger leads to pinch and pan, an early drag leads to camera
 * rotation or a swipe, and a still hold longer than the shot lock starts aiming a shot. Outside
 * callers open and close the machine with EnableInput, DisableInput and InputEnabledHUD.
 */
using UnityEngine;

public class InputManager : MonoBehaviour, InputInterface
{
    // PIXEIS
    private float FIRST_FINGER_THREHSOLD;
    /// <summary>
    /// Drag length in pixels that CalculateDeltaVector maps to a vector length of 1.8; it and the
    /// two thresholds here are set in Awake from screen metrics and are zero before that.
    /// </summary>
    private float MAX_DELTA_DISTANCE;
    private float CANCEL_DISTANCE;

    private CameraController camController;
    private ZuckoController player;

    /// <summary>
    /// Gesture phases: DECIDING waits to classify a fresh press, FRONTAL_READY_TO_CANCEL and
    /// READY_TO_CANCEL hold a finger near its start point during a shot, ONE_FINGER aims a shot,
    /// TWO_FINGERS and CAMERA_ONE_FINGER drive the camera, and BLOCKED ignores all input.
    /// </summary>
    private enum State { BLOCKED, FREE, DECIDING, FRONTAL_READY_TO_CANCEL, READY_TO_CANCEL, ONE_FINGER, TWO_FINGERS, CAMERA_ONE_FINGER }
    /// <summary>
    /// Starts as BLOCKED, the enum's first member and so the default, so nothing is handled until
    /// EnableInput or InputEnabledHUD(true) switches to FREE.
    /// </summary>
    private State inputState;

    /// <summary>
    /// Screen point where the current press began; shot drags and cancel checks measure from it,
    /// and the mouse pan emulation moves it along as the pivot.
    /// </summary>
    private Vector2 firstFingerInitialPosition;
    /// <summary>
    /// Time.timeSinceLevelLoad at the press; the shot lock and the mouse double-click window both
    /// compare against it.
    /// </summary>
    private float touchStartedTime;
    private Vector2 lastMousePosition;
    /// <summary>
    /// A second mouse press counts as a double-click when it lands within 20 pixels and 0.5 seconds
    /// of the previous press.
    /// </summary>
    private readonly float MOUSE_DOUBLE_TAP_THREHSOLD = 20f;
    private readonly float MOUSE_DOUBLE_TAP_TIME_THRESHOLD = 0.5f;

    /// <summary>
    /// Seconds a still press must last in DECIDING before it turns into a shot.
    /// </summary>
    private readonly float SHOT_LOCK_TIME = 0.2f;

    /// <summary>
    /// Ring buffer of the last ten touches seen in CAMERA_ONE_FINGER, summed on release to decide
    /// whether the drag was a swipe.
    /// </summary>
    private Touch[] touches = new Touch[10];
    private readonly int numberOfAverageTOuches = 10;
    /// <summary>
    /// Ring buffers of per-frame pinch distance changes and their frame times in TWO_FINGERS,
    /// summed and handed to CameraInputFinished on release; both are replaced with fresh zeroed
    /// arrays on entry.
    /// </summary>
    private float[] deltaMagnitudes = new float[10];
    private float[] deltaMagnitudeTimes = new float[10];

    /// <summary>
    /// When false, holding still in DECIDING never starts a shot, leaving only camera gestures.
    /// </summary>
    private bool enableSingleFingerInput;

    private bool shotSplashUsed;

    // DEBUG
    [Header("Unity EDITOR")]
    [SerializeField]
    private bool forceTouchControls;

    private DebugCircle debugCircle;

    private GuideController guide;

    /// <summary>
    /// Shared write index for whichever ring buffer the current state fills; reset to 0 on each
    /// touch entry into TWO_FINGERS or CAMERA_ONE_FINGER and wrapped at the buffer length.
    /// </summary>
    private int touchIndex;
    /// <summary>
    /// Countdown in seconds used in FRONTAL_READY_TO_CANCEL; 0 means no countdown, and 0.2 is set
    /// when an aiming finger returns near its start point.
    /// </summary>
    private float turnBackTime;

    private void Awake()
    {
        // Thresholds follow physical size: at 400 dpi the first-finger threshold is 60 px (0.15
        // in) and the cancel distance 120 px (0.3 in), while the max delta is 30% of screen
        // height, e.g. 300 px on a 1000 px tall screen.
        FIRST_FINGER_THREHSOLD = Screen.dpi * 0.15f;
        CANCEL_DISTANCE = Screen.dpi * 0.3f;
        MAX_DELTA_DISTANCE = Screen.height * 0.3f;
    }

    void Start()
    {
        // Collaborators are looked up once; the states call camController and player without null
        // checks, while guide is checked before each use.
        camController = Camera.main.GetComponent<CameraController>();
        player = FindObjectOfType<ZuckoController>();

        enableSingleFingerInput = true;

        guide = FindObjectOfType<GuideController>();
    }

    /// <summary>
    /// Mirrors HandleTouchInput for the left mouse button: Left Shift stands in for a second
    /// finger, Left Control switches that emulation from pan to pinch, and moving past
    /// CANCEL_DISTANCE, not the first-finger threshold, in DECIDING starts camera rotation.
    /// </summary>
    private void HandleMouseInput(float dt)
    {
        switch (inputState)
        {
            case State.FREE:
                if (Input.GetMouseButtonDown(0))
                {
                    // A double-click returns the camera without starting a new press, so the state
                    // stays FREE and the stored press time and position are kept.
                    if (touchStartedTime + MOUSE_DOUBLE_TAP_TIME_THRESHOLD > Time.timeSinceLevelLoad &&
                        Vector2.Distance(Input.mousePosition, firstFingerInitialPosition) < MOUSE_DOUBLE_TAP_THREHSOLD)
                    {
                        camController.ReturnToBestPosition();
                    }
                    else
                    {
                        if (debugCircle != null)
                        {
                            debugCircle.SetPosition(Input.mousePosition);
                        }

                        // The new press becomes both the drag anchor and the reference for the
                        // next double-click test.
                        touchStartedTime = Time.timeSinceLevelLoad;
                        firstFingerInitialPosition = Input.mousePosition;
                        switchInputStateTo(State.DECIDING);
                    }
                }
                break;
            case State.DECIDING:
                // Holding Left Shift turns the press into two-finger emulation; lastMousePosition
                // starts at the press point so the first move delta is measured from there.
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    lastMousePosition = firstFingerInitialPosition;
                    switchInputStateTo(State.TWO_FINGERS);
                }
                else if (Vector2.Distance(Input.mousePosition, firstFingerInitialPosition) > CANCEL_DISTANCE)
                {
                    lastMousePosition = firstFingerInitialPosition;
                    switchInputStateTo(State.CAMERA_ONE_FINGER);
                }
                else if (enableSingleFingerInput && Time.timeSinceLevelLoad - touchStartedTime > SHOT_LOCK_TIME)
                {
                    if (guide != null)
                    {
                        // While the guide reports the shot blocked the state stays DECIDING, so
                        // this runs again every frame until the button is released or another
                        // branch wins.
                        guide.CompletePressDown();
                        if (!guide.isShotBlocked())
                        {
                            turnBackTime = 0;
                            switchInputStateTo(State.FRONTAL_READY_TO_CANCEL);
                            player.OnTouchDown();
                            // The state is already FRONTAL_READY_TO_CANCEL before the camera
                            // transition, and StartShotProcessInput waits for ShowBallForShot's
                            // callback.
                            camController.ShowBallForShot(delegate ()
                            {
                                player.StartShotProcessInput();
                            });
                        }
                        else if (Input.GetMouseButtonUp(0))
                        {
                            switchInputStateTo(State.FREE);
                        }
                    }
                    else
                    {
                        turnBackTime = 0;
                        switchInputStateTo(State.FRONTAL_READY_TO_CANCEL);
                        player.OnTouchDown();
                        camController.ShowBallForShot(delegate ()
                        {
                            player.StartShotProcessInput();
                        });
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    switchInputStateTo(State.FREE);
                }
                break;
            case State.FRONTAL_READY_TO_CANCEL:
                // A zero drag is fed every frame while the pointer stays near its start point.
                player.OnTouchMoved(Vector2.zero);

                if (Input.GetMouseButtonUp(0))
                {
                    // BLOCKED holds off all input until the player's cancel invokes the callback
                    // that returns to FREE.
                    switchInputStateTo(State.BLOCKED);
                    if (guide != null)
                    {
                        guide.CancelTouch();
                    }
                    player.OnTouchCancel(delegate ()
                    {
                        switchInputStateTo(State.FREE);
                    });
                }
                else if (Vector2.Distance(Input.mousePosition, firstFingerInitialPosition) > CANCEL_DISTANCE)
                {
                    lastMousePosition = firstFingerInitialPosition;
                    switchInputStateTo(State.ONE_FINGER);
                }
                else if (turnBackTime != 0)
                {
                    // Counts down from the 0.2 s set in ONE_FINGER; when it runs out the shot is
                    // cancelled with no callback and the press stays alive in READY_TO_CANCEL,
                    // where dragging out again re-arms it.
                    turnBackTime -= dt;
                    if (turnBackTime <= 0)
                    {
                        player.OnTouchCancel(null);
                        switchInputStateTo(State.READY_TO_CANCEL);
                        turnBackTime = 0;
                    }
                }
                break;
            case State.READY_TO_CANCEL:
                player.OnTouchMoved(Vector2.zero);

                if (Input.GetMouseButtonUp(0))
                {
                    //Called this way to avoid initial circle
                    if (guide != null)
                    {
                        guide.CancelTouch();
                    }
                    switchInputStateTo(State.FREE);
                }
                else if (Vector2.Distance(Input.mousePosition, firstFingerInitialPosition) > CANCEL_DISTANCE)
                {
                    lastMousePosition = firstFingerInitialPosition;
                    // Re-arms the shot directly, skipping ShowBallForShot.
                    player.OnTouchDown();
                    player.StartShotProcessInput();
                    switchInputStateTo(State.ONE_FINGER);
                }
                break;
            case State.ONE_FINGER:
                if (Vector2.Distance(Input.mousePosition, firstFingerInitialPosition) < CANCEL_DISTANCE)
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        switchInputStateTo(State.BLOCKED);
                        if (guide != null)
                        {
                            guide.CancelTouch();
                        }
                        player.OnTouchCancel(delegate ()
                        {
                            switchInputStateTo(State.FREE);
                        });
                    }
                    else
                    {
                        // The pointer came back inside the cancel circle without release, so it
                        // gets 0.2 s in FRONTAL_READY_TO_CANCEL before the shot is cancelled.
                        turnBackTime = 0.2f;
                        switchInputStateTo(State.FRONTAL_READY_TO_CANCEL);
                    }
                }
                else if(Input.GetMouseButtonUp(0))
                {
                    // A true result keeps input BLOCKED until an outside call such as EnableInput
                    // re-opens it; false returns to FREE at once.
                    if (player.OnTouchUp(CalculateDeltaVector(Input.mousePosition, firstFingerInitialPosition)))
                    {
                        switchInputStateTo(State.BLOCKED);
                    }
                    else
                    {
                        switchInputStateTo(State.FREE);
                    }
                }
                else
                {
                    player.OnTouchMoved(CalculateDeltaVector(Input.mousePosition, firstFingerInitialPosition));
                }
                break;
            case State.TWO_FINGERS:
                if (Input.GetMouseButtonUp(0))
                {
                    switchInputStateTo(State.FREE);
                }
                else
                {
                    // Builds two synthetic touches: touchZero is the pointer, touchOne its mirror
                    // image through firstFingerInitialPosition, so their midpoint is always that
                    // pivot.
                    Touch touchZero = new Touch(), touchOne = new Touch();
                    touchZero.position = Input.mousePosition;
                    Vector2 moveDelta = (Vector2)Input.mousePosition - lastMousePosition;
                    touchZero.deltaPosition = moveDelta;
                    if (Input.GetKey(KeyCode.LeftControl))
                    {
                        // Pinch: the pivot stays fixed and the mirror moves opposite, so the
                        // midpoint delta is zero and the distance change is twice the pointer's
                        // radial motion.
                        touchOne.deltaPosition = -moveDelta;
                    }
                    else
                    {
                        // Pan: the pivot moves with the pointer and both deltas match, so the
                        // separation stays constant and GetDeltaMagnitude gives 0 while the
                        // midpoint delta equals moveDelta.
                        firstFingerInitialPosition += moveDelta;
                        touchOne.deltaPosition = moveDelta;
                    }
                    // Example: pivot (100,100) and pointer (130,100) put touchOne at (70,100).
                    touchOne.position = 2 * firstFingerInitialPosition - (Vector2)Input.mousePosition;

                    camController.HandleCameraInput(GetDeltaPosition(touchZero, touchOne), GetDeltaMagnitude(touchZero, touchOne));

                    lastMousePosition = Input.mousePosition;
                }
                break;
            case State.CAMERA_ONE_FINGER:
                if (Input.GetMouseButtonUp(0))
                {
                    switchInputStateTo(State.FREE);
                }
                else
                {
                    Vector2 moveDelta = (Vector2)Input.mousePosition - lastMousePosition;

                    // Rotation gets the raw pointer delta since the previous frame.
                    camController.HandleSingleFingerInput(moveDelta);

                    lastMousePosition = Input.mousePosition;
                }
                break;
            case State.BLOCKED:
                break;
        }
    }

    public void InputEnabledHUD(bool enabled)
    {
        // Deactivating the GameObject stops Update, so no input is handled at all until it is
        // activated again.
        gameObject.SetActive(enabled);

        if (enabled)
        {
            switchInputStateTo(State.FREE);
        }
        else
        {
            switchInputStateTo(State.BLOCKED);
        }
    }

    private Vector2 CalculateDeltaVector(Vector2 currentPosition, Vector2 initialPosition)
    {
        // The vector points from the current pointer back to the press point, opposite to the
        // drag.
        Vector2 delta = initialPosition - currentPosition;
        // Shortens the vector by CANCEL_DISTANCE so it starts at zero on the cancel circle: with a
        // 120 px cancel distance a 420 px drag keeps 300 px.
        delta *= 1 - CANCEL_DISTANCE / delta.magnitude;
        // Scales so MAX_DELTA_DISTANCE maps to 1.8: 300 px over a 300 px max gives 1.8. Nothing
        // clamps the result, so longer drags give larger lengths.
        delta *= 1.8f / MAX_DELTA_DISTANCE;

        return delta;
    }

    public void EnableSingleFingerInput(bool enable)
    {
        enableSingleFingerInput = enable;
    }

    public void DisableInput()
    {
        // No cancel is sent to the player or camera for a gesture in progress; every state handler
        // simply stops acting.
        switchInputStateTo(State.BLOCKED);
    }

    public void EnableInput()
    {
        if (guide != null)
        {
            // The guide is told it may load before presses are accepted again.
            guide.ShouldLoadGuide();
        }
        switchInputStateTo(State.FREE);
    }

    // Update is called once per frame
    void Update ()
    {
        // Only the touch path runs each frame.
        HandleTouchInput(Time.deltaTime);
    }

    private bool IsSecondFingerDown()
    {
        // A second touch counts only while Began, Moved or Stationary; a lifting or cancelled
        // second finger does not.
        if (Input.touchCount > 1)
        {
            TouchPhase phase = Input.GetTouch(1).phase;
            return phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary;
        }
        return false;
    }

    private void HandleTouchInput(float dt)
    {
        switch (inputState)
        {
            case State.FREE:
                //ONE TOUCH, ONE TOUCH PHASE
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        // The platform-reported tap count marks a double tap, which returns the
                        // camera and leaves the state FREE.
                        if (Input.GetTouch(0).tapCount == 2)
                        {
                            camController.ReturnToBestPosition();
                        }
                        else
                        {
                            touchStartedTime = Time.timeSinceLevelLoad;
                            firstFingerInitialPosition = Input.GetTouch(0).position;
                            // A second finger already down when the first begins goes straight to
                            // TWO_FINGERS, with the pinch buffers cleared.
                            if (IsSecondFingerDown())
                            {
                                deltaMagnitudes = new float[numberOfAverageTOuches];
                                deltaMagnitudeTimes = new float[numberOfAverageTOuches];
                                touchIndex = 0;
                                switchInputStateTo(State.TWO_FINGERS);
                            }
                            else
                            {
                                switchInputStateTo(State.DECIDING);
                            }
                        }

                        // If this press halted free camera movement it is pushed 0.3 s later, so
                        // it must be held 0.5 s (0.2 + 0.3) before it can start a shot.
                        if (camController.CancelAnyFreeMovement())
                        {
                            touchStartedTime += 0.3f;
                        }                        
                    }
                }
                break;
            case State.DECIDING:
                // Checks run in priority order: a second finger beats movement, movement past
                // FIRST_FINGER_THREHSOLD beats the hold timer, and release is checked last.
                if (IsSecondFingerDown())
                {
                    deltaMagnitudes = new float[numberOfAverageTOuches];
                    deltaMagnitudeTimes = new float[numberOfAverageTOuches];
                    touchIndex = 0;
                    switchInputStateTo(State.TWO_FINGERS);
                }
                else if (Vector2.Distance(Input.GetTouch(0).position, firstFingerInitialPosition) > FIRST_FINGER_THREHSOLD)
                {
                    // A new zeroed touch buffer, so a swipe ended within ten frames sums only the
                    // frames recorded.
                    touches = new Touch[numberOfAverageTOuches];
                    touchIndex = 0;
                    switchInputStateTo(State.CAMERA_ONE_FINGER);
                }
                else if (enableSingleFingerInput && Time.timeSinceLevelLoad - touchStartedTime > SHOT_LOCK_TIME)
                {
                    if (guide != null)
                    {
                        // Same guide gate as the mouse path: a blocked shot keeps the press in
                        // DECIDING and retries each frame.
                        guide.CompletePressDown();
                        if (!guide.isShotBlocked())
                        {
                            turnBackTime = 0;
                            switchInputStateTo(State.FRONTAL_READY_TO_CANCEL);
                            player.OnTouchDown();
                            camController.ShowBallForShot(delegate ()
                            {
                                player.StartShotProcessInput();
                            });
                        }
                        else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                        {
                            switchInputStateTo(State.FREE);
                        }
                    }
                    else
                    {
                        turnBackTime = 0;
                        switchInputStateTo(State.FRONTAL_READY_TO_CANCEL);
                        player.OnTouchDown();
                        camController.ShowBallForShot(delegate ()
                        {
                            player.StartShotProcessInput();
                        });
                    }
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    switchInputStateTo(State.FREE);
                }
                break;
            case State.FRONTAL_READY_TO_CANCEL:
                player.OnTouchMoved(Vector2.zero);

                // Zero touches also counts as release, covering a finger that vanished without an
                // Ended phase seen here.
                if (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    switchInputStateTo(State.BLOCKED);
                    if (guide != null)
                    {
                        guide.CancelTouch();
                    }
                    player.OnTouchCancel(delegate ()
                    {
                        switchInputStateTo(State.FREE);
                    });
                }
                else if (Vector2.Distance(Input.GetTouch(0).position, firstFingerInitialPosition) > CANCEL_DISTANCE)
                {
                    switchInputStateTo(State.ONE_FINGER);
                }
                else if (turnBackTime != 0)
                {
                    // Decrements by the frame's Time.deltaTime; expiry cancels the shot without a
                    // callback and keeps the press alive in READY_TO_CANCEL.
                    turnBackTime -= dt;
                    if (turnBackTime <= 0)
                    {
                        player.OnTouchCancel(null);
                        switchInputStateTo(State.READY_TO_CANCEL);
                        turnBackTime = 0;
                    }
                }
                break;
            case State.READY_TO_CANCEL:
                player.OnTouchMoved(Vector2.zero);

                if (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    //Called this way to avoid initial circle
                    if (guide != null)
                    {
                        guide.CancelTouch();
                    }
                    switchInputStateTo(State.FREE);
                }
                else if (Vector2.Distance(Input.GetTouch(0).position, firstFingerInitialPosition) > CANCEL_DISTANCE)
                {
                    // Dragging out again restarts aiming for the same press, still measured from
                    // the original start point.
                    player.OnTouchDown();
                    player.StartShotProcessInput();
                    switchInputStateTo(State.ONE_FINGER);
                }
                break;
            case State.ONE_FINGER:
                // Inside the cancel circle the shot is cancelled on lift or given the 0.2 s
                // turn-back grace; outside it a lift fires the shot and a hold updates the aim.
                if (Input.touchCount > 0 && Vector2.Distance(Input.GetTouch(0).position, firstFingerInitialPosition) < CANCEL_DISTANCE)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        switchInputStateTo(State.BLOCKED);
                        if (guide != null)
                        {
                            guide.CancelTouch();
                        }
                        player.OnTouchCancel(delegate ()
                        {
                            switchInputStateTo(State.FREE);
                        });
                    }
                    else
                    {
                        turnBackTime = 0.2f;
                        switchInputStateTo(State.FRONTAL_READY_TO_CANCEL);
                    }
                }
                else if (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    // With no touch left there is no release position to shoot from, so the shot
                    // is cancelled instead of fired.
                    if (Input.touchCount == 0)
                    {
                        switchInputStateTo(State.BLOCKED);
                        if (guide != null)
                        {
                            guide.CancelTouch();
                        }
                        player.OnTouchCancel(delegate ()
                        {
                            switchInputStateTo(State.FREE);
                        });
                    }
                    else if (player.OnTouchUp(CalculateDeltaVector(Input.GetTouch(0).position, firstFingerInitialPosition)))
                    {
                        switchInputStateTo(State.BLOCKED);
                    }
                    else
                    {
                        switchInputStateTo(State.FREE);
                    }
                }
                else
                {
                    player.OnTouchMoved(CalculateDeltaVector(Input.GetTouch(0).position, firstFingerInitialPosition));
                }
                break;
            case State.TWO_FINGERS:
                // The gesture ends when no touches remain, or the first has ended and the second
                // is absent or ended too; otherwise one remaining finger falls through to the
                // single-touch pan below.
                if (Input.touchCount == 0 || (Input.GetTouch(0).phase == TouchPhase.Ended && (Input.touchCount == 1 || Input.GetTouch(1).phase == TouchPhase.Ended)))
                {
                    // The summed distance change and frame time of up to the last ten frames go to
                    // CameraInputFinished.
                    float magnitudeSum = 0;
                    foreach (var magnitude in deltaMagnitudes)
                    {
                        magnitudeSum += magnitude;
                    }
                    float timeSum = 0;
                    foreach (var deltaTime in deltaMagnitudeTimes)
                    {
                        timeSum += deltaTime;
                    }
                    switchInputStateTo(State.FREE);
                    camController.CameraInputFinished(magnitudeSum, timeSum);
                }
                else if (Input.touchCount == 2)
                {
                    Vector2 deltaposition = GetDeltaPosition(Input.GetTouch(0), Input.GetTouch(1));
                    float deltaMagnitude = GetDeltaMagnitude(Input.GetTouch(0), Input.GetTouch(1));

                    // Each frame stores the pinch change and touch 0's frame time at the same
                    // index, overwriting the oldest after ten.
                    deltaMagnitudeTimes[touchIndex] = Input.GetTouch(0).deltaTime;
                    deltaMagnitudes[touchIndex++] = deltaMagnitude;

                    if (touchIndex == deltaMagnitudes.Length)
                        touchIndex = 0;

                    camController.HandleCameraInput(deltaposition, deltaMagnitude);
                }
                else if (Input.touchCount == 1)
                {
                    // A lone finger pans with its own delta and records a zero pinch change.
                    deltaMagnitudes[touchIndex++] = 0;
                    if (touchIndex == deltaMagnitudes.Length)
                        touchIndex = 0;
                    camController.HandleCameraInput(Input.GetTouch(0).deltaPosition, 0);
                }
                break;
            case State.CAMERA_ONE_FINGER:
                if (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    // Sums up to the last ten frame deltas; e.g. ten frames of 8 px right total 80
                    // px, which beats a 60 px threshold and is passed on as a swipe with the
                    // summed time.
                    Vector2 deltaDisplacement = Vector2.zero;
                    float totalDeltaTime = 0;
                    foreach (var touch in touches)
                    {
                        deltaDisplacement += touch.deltaPosition;
                        totalDeltaTime += touch.deltaTime;
                    }
                    if (deltaDisplacement.magnitude > FIRST_FINGER_THREHSOLD)
                    {
                        camController.HandleSwipe(deltaDisplacement, totalDeltaTime);
                    }
                    switchInputStateTo(State.FREE);
                }
                else
                {
                    camController.HandleSingleFingerInput(Input.GetTouch(0).deltaPosition);
                    // Recorded after the camera is moved; the ring keeps only the latest ten
                    // frames.
                    touches[touchIndex++] = Input.GetTouch(0);
                    if (touchIndex == touches.Length)
                        touchIndex = 0;
                }
                break;
            case State.BLOCKED:
                break;
        }
    }

    private Vector2 GetDeltaPosition(Touch touchZero, Touch touchOne)
    {
        // Find the position in the previous frame of each touch.
        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        // The pan is the motion of the midpoint, i.e. the mean of the two deltas: deltas (10,0)
        // and (0,0) give (5,0).
        Vector2 currentPosition = (touchOne.position + touchZero.position) / 2;
        Vector2 prevPosition = (touchZeroPrevPos + touchOnePrevPos) / 2;

        return currentPosition - prevPosition;
    }

    private float GetDeltaMagnitude(Touch touchZero, Touch touchOne)
    {
        // Find the position in the previous frame of each touch.
        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        Vector2 currentPosition = (touchOne.position + touchZero.position) / 2;
        Vector2 prevPosition = (touchZeroPrevPos + touchOnePrevPos) / 2;

        // Find the magnitude of the vector (the distance) between the touches in each frame.
        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

        // Find the difference in the distances between each frame.
        float deltaMagnitude = touchDeltaMag - prevTouchDeltaMag;

        // Example: touches at (0,0) and (100,0) each moving 10 px outward give 120 - 100 = 20;
        // positive spreads, negative pinches.
        return deltaMagnitude;
    }

    private void switchInputStateTo(State newInputState)
    {
        // Every transition goes through here so the menu button follows the state.
        inputState = newInputState;
        if (InGameGui.instance != null)
        {
            // The menu button shows only in FREE, DECIDING, TWO_FINGERS and CAMERA_ONE_FINGER, and
            // is hidden while a shot is armed or aimed and while BLOCKED.
            if (inputState == State.FREE || inputState == State.DECIDING || inputState == State.TWO_FINGERS || inputState == State.CAMERA_ONE_FINGER)
            {
                InGameGui.instance.SetOpenMenuButtonActive(true);
            }
            else
            {
                InGameGui.instance.SetOpenMenuButtonActive(false);
            }
        }
    }
}
