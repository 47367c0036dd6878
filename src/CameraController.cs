/*
 * Positions a perspective camera over a flat level and keeps its view inside a rectangle marked by
 * two corner transforms, with zoom (z) held between a fixed near limit and a computed far limit. A
 * small state value decides what moves it: LOCKED makes FixedUpdate follow the ball after each
 * shot, CANCELABLE marks a timed glide that touch input can stop, and the other states leave it to
 * callers. Most moves pass through GetSafeCameraPosition, either directly or as a coroutine
 * target. Awake must run before the Initialize methods, because it caches the FOV tangent, aspect
 * and far limit that the clamping uses. The menu region slides the camera up above the level and
 * back down, fading an ambient audio source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Commons;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Keyboard movement speed in world units per second; HandleKeyboardInput multiplies it by dt.
    /// </summary>
    private const float STEP = 15;

    public enum State
    {
        FREE, // We are able to move the camera with key or mouse dragging
        /// <summary>
        /// Only this state makes FixedUpdate call MoveCameraFollow; a shot sets it through the
        /// ball's onShotCallback.
        /// </summary>
        LOCKED,
        /// <summary>
        /// A glide or smooth move is running in cancelableCoroutine, and drag or pinch input stops
        /// it and drops back to FREE.
        /// </summary>
        CANCELABLE,
        RETURNING // Camera's position is outside player's control, for the purpose of a returning state
    }
    /// <summary>
    /// Starts as FREE, the enum's zero value.
    /// </summary>
    private State currentState;

    /// <summary>
    /// Together with upperRightCornerLimit, this bounds the world area that the visible frustum
    /// must stay inside; see GetSafeCameraPosition.
    /// </summary>
    [SerializeField]
    private Transform lowerLeftCornerLimit;
    [SerializeField]
    private Transform upperRightCornerLimit;

    [Header("Menu Camera")]
    [SerializeField]
    private Transform topBottomMenuPosition;
    [SerializeField]
    private float verticalCameraSpeed = 8;

    private TheBall ball;

    private Coroutine cameraMovinCoroutine;

    public Action cameraBackToBall;

    /// <summary>
    /// Cached in Awake. At distance d the visible half-height is tanHalfFOV * d; with FOV 18 that
    /// is tan 9° ≈ 0.158, so at z = -20 about 3.17 units up and down.
    /// </summary>
    private float tanHalfFOV;
    private float aspectRatio;
    /// <summary>
    /// Z runs negative, so the near limit (-18) is the larger number and the far limit is the
    /// smaller one.
    /// </summary>
    private float closestZposition;
    private float farthestZposition;

    private WalkingZones walkingZones;
    private TurnLeftColliders turnLeftCollider;

    /// <summary>
    /// Hard borders as fractions of screen width and height: if the ball crosses one,
    /// MoveCameraFollow snaps it back onto that line.
    /// </summary>
    [Range(0, 1)]
    public readonly float leftBorderRatio = 0.05f;

    [Range(0, 1)]
    public readonly float rightBorderRatio = 0.95f;

    [Range(0, 1)]
    public readonly float bottomBorderRatio = 0.2f;
    
    [Range(0, 1)]
    public readonly float topBorderRatio = 0.9f;

    /// <summary>
    /// Inner zone: between these ratios and the hard borders, MoveCameraFollow applies a softer,
    /// quadratic pull.
    /// </summary>
    [Range(0, 1)]
    public readonly float firstLeftRatio = 0.2f;

    [Range(0, 1)]
    public readonly float firstRightRatio = 0.8f;

    [Space(20)]
    [Range(0, 1)]
    public static readonly float firstBottomRatioContant = 0.25f;
    [Range(0, 1)]
    public float firstBottomRatio = firstBottomRatioContant;

    [Range(0, 1)]
    public readonly float firstTopRatio = 0.8f;

    private float firstZoneFollowRatio = 0.2f;

    private Coroutine cancelableCoroutine;

    /// <summary>
    /// Set once a follow frame needs an upward screen correction; cleared on each shot.
    /// </summary>
    public bool shouldResetGoneUp = false;
    /// <summary>
    /// Soft pulls are ignored until the ball has sat fully inside the inner zone once since the
    /// last shot.
    /// </summary>
    public bool firstZoneActive = false;

    private readonly float jumpFixHeight = 0.05f;
    private readonly float MAX_CAMERA_SPEED = 5f;
    /// <summary>
    /// Eases 0 to 1 and is used both for smooth moves and for the decay of glide speed.
    /// </summary>
    private AnimationCurve smoothCameraMoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    private AnimationCurve swipeAnimationCurve = AnimationCurve.EaseInOut(0, 1, 1, 0);
    private readonly float cameraSpeed = -1.8f;

    private Camera mainCamera;

    [SerializeField]
    private AudioSource atmospericAudioSource;
    /// <summary>
    /// The inspector volume saved in Awake; the source is then muted, and menu transitions fade
    /// between 0 and this value.
    /// </summary>
    private float atmospericVolume;
    private readonly float MENU_CAMERA_SPEED = 4f;

    /// <summary>
    /// Gameplay position that a downward menu transition returns to.
    /// </summary>
    private Vector3 bottomPosition;

    void Awake()
    {
        mainCamera = GetComponent<Camera>();
        // Set before the far limit and tanHalfFOV are computed, because both depend on it.
        mainCamera.fieldOfView = 18;

        ball = FindObjectOfType<TheBall>();
        walkingZones = FindObjectOfType<WalkingZones>();
        turnLeftCollider = FindObjectOfType<TurnLeftColliders>();

        float verticalSize = upperRightCornerLimit.position.y - lowerLeftCornerLimit.position.y;
        float horizontalSize = upperRightCornerLimit.position.x - lowerLeftCornerLimit.position.x;
        closestZposition = -18;
        // The distance at which the view exactly fills the tighter dimension of the limit
        // rectangle. Example: a rectangle 20 high and 40 wide at aspect 1.78 gives min(20, 22.5) =
        // 20, so the half-height is 10 and 10 / 0.158 ≈ 63, giving -63.
        farthestZposition = Mathf.Min(verticalSize, horizontalSize / mainCamera.aspect) * (-1) * 0.5f / Mathf.Tan(mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        // Caps zoom-out at -35 even when a larger rectangle would allow farther.
        if (farthestZposition < -35)
        {
            farthestZposition = -35;
        }

        tanHalfFOV = Mathf.Tan(mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        aspectRatio = mainCamera.aspect;

        // Starts silent; the menu-down transition fades it in to the saved volume.
        if (atmospericAudioSource != null)
        {
            atmospericVolume = atmospericAudioSource.volume;
            atmospericAudioSource.volume = 0;
        }
    }

    public void InitializeStartingPositions(Vector3 holePosition)
    {
        // Frames the hole's x and y at the current z, clamped into bounds. This is where a later
        // MenuSwitchCamera will descend to.
        bottomPosition = GetSafeCameraPosition(new Vector3(holePosition.x, holePosition.y, transform.position.z));
        float cameraStartingPosition = GetCameraMenuUpYPosition();
        // Starts raised to menu height at the same x, ready for the downward menu transition.
        transform.position = new Vector3(bottomPosition.x, cameraStartingPosition, transform.position.z);
        
    }

    public void InitializeStartingPositionsAlreadyFinished(Vector3 holePosition)
    {

        // Frames the ball, not holePosition.
        bottomPosition = GetSafeCameraPosition(GetBestCameraPosition());

        float cameraStartingPosition = GetCameraMenuUpYPosition();
        transform.position = new Vector3(bottomPosition.x, cameraStartingPosition, transform.position.z);

    }

    public void InitializeStartingPositionEnd(Vector3 position, float cameraZ)
    {
        // bottomPosition takes the clamped cameraZ, while the transform keeps its current z until
        // the menu transition lands.
        bottomPosition = GetSafeCameraPosition(GetBestCameraPositionForPosition(new Vector3(position.x, position.y, transform.position.z), cameraZ));

        float cameraStartingPosition = GetCameraMenuUpYPosition();
        transform.position = new Vector3(bottomPosition.x, cameraStartingPosition, transform.position.z);

    }

    void Start()
    {
        // Needs the ball found in Awake. Each shot resets the follow flags and starts following.
        ball.onShotCallback += () =>
        {
            firstZoneActive = false;
            shouldResetGoneUp = false;
            // Raises the bottom ratio only from the baseline: 0.25 becomes 0.30, and a second shot
            // while at 0.30 leaves it there.
            if (firstBottomRatio <= firstBottomRatioContant)
            {
                firstBottomRatio += jumpFixHeight;
            }
            switchCurrentState(State.LOCKED);
        };
    }

    /// <summary>
    /// Writes the transform directly, without clamping. The arrow keys change z, which is zoom.
    /// </summary>
    void HandleKeyboardInput(float dt)
    {

        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            transform.position -= Vector3.right * STEP * dt;
        }

        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            transform.position += Vector3.right * STEP * dt;
        }

        if (Input.GetKey(KeyCode.W))
        {
            transform.position += Vector3.up * STEP * dt;
        }

        if (Input.GetKey(KeyCode.S))
        {
            transform.position -= Vector3.up * STEP * dt;
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            transform.position += Vector3.forward * STEP * dt;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            transform.position -= Vector3.forward * STEP * dt;
        }

        if (Input.GetKey(KeyCode.U))
        {
            // Runs every frame the key is held, and each call starts another menu coroutine.
            MenuSwitchCamera((offset) => { }, () => { });
        }
    }

    public void ResetCameraState()
    {
        switchCurrentState(State.FREE);
        // Stops glides, smooth moves and menu transitions alike, so their finish callbacks never
        // run.
        StopAllCoroutines();
        setCameraPosition(GetBestCameraPosition());
    }

    public void SetCameraToInitialPositionDebug()
    {
        Debug.LogWarning("!!!You shouldn't be using this in production, onlly for debug!!!");
        setCameraPosition(GetBestCameraPosition());
    }

    void FixedUpdate()
    {
        switch (currentState)
        {
            case State.LOCKED:
                MoveCameraFollow(Time.fixedDeltaTime);
                break;
            default:
                break;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Computes where on screen the ball should appear, then moves the camera so it does. Past a
    /// hard border the target is that border exactly. In the soft band the correction grows with
    /// depth squared: with width 1000 and the ball at 900, (0.9 - 0.8)² · 1000 / (0.8 - 0.95) ≈ -67
    /// px, so the target is about 833. At 950 it is -150, which lands on the inner edge at 800.
    /// </summary>
    void MoveCameraFollow(float dt)
    {
        Vector2 screenPosition = mainCamera.WorldToScreenPoint(ball.transform.position);
        bool softPullX = false;
        bool softPullY = false;
        float differenceX = 0;
        if (screenPosition.x > rightBorderRatio * Screen.width)
        {
            differenceX = rightBorderRatio * Screen.width - screenPosition.x;
        }

        else if (screenPosition.x < leftBorderRatio * Screen.width)
        {
            differenceX = leftBorderRatio * Screen.width - screenPosition.x;
        }
        else if (screenPosition.x > firstRightRatio * Screen.width)
        {
            differenceX = Mathf.Pow(screenPosition.x / Screen.width - firstRightRatio,2) * Screen.width / (firstRightRatio - rightBorderRatio);
            softPullX = true;
        }
        else if (screenPosition.x < firstLeftRatio * Screen.width)
        {
            // Mirror of the right side with a positive denominator: a ball at 0.1 of width 1000
            // gives 0.01 · 1000 / 0.15 ≈ +67 px, pushing it right.
            differenceX = Mathf.Pow(firstLeftRatio - screenPosition.x / Screen.width, 2) * Screen.width / (firstLeftRatio - leftBorderRatio);
            softPullX = true;
        }

        float differenceY = 0;
        if (screenPosition.y > topBorderRatio * Screen.height)
        {
            differenceY = topBorderRatio * Screen.height - screenPosition.y;
        }

        else if (screenPosition.y < bottomBorderRatio * Screen.height)
        {
            differenceY = bottomBorderRatio * Screen.height - screenPosition.y;
        }
        else if (screenPosition.y > firstTopRatio * Screen.height)
        {
            // The denominator is negative here (0.8 - 0.9), so differenceY is negative and the
            // ball is pulled down on screen.
            differenceY = Mathf.Pow(firstTopRatio - screenPosition.y/Screen.height, 2) * Screen.height / (firstTopRatio - topBorderRatio);
            softPullY = true;
        }
        else if (screenPosition.y < firstBottomRatio * Screen.height)
        {
            // With height 1000, bottom ratio 0.25 and the ball at 0.22, this gives 0.0009 · 1000 /
            // 0.05 = +18 px up.
            differenceY = Mathf.Pow(firstBottomRatio - screenPosition.y / Screen.height, 2) * Screen.height / (firstBottomRatio - bottomBorderRatio);
            softPullY = true;
        }

        if (differenceY == 0 && differenceX == 0)
        {
            // Both offsets are zero only when the ball is inside the inner zone, which arms the
            // soft pull until the next shot.
            firstZoneActive = true;
        }
        if (!firstZoneActive)
        {
            if (softPullX)
            {
                differenceX = 0;
            }
            if (softPullY)
            {
                differenceY = 0;
            }
        }

        // Once the ball has gone up (differenceY > 0 on an earlier frame) and the vertical motion
        // has settled, the raised bottom ratio steps back down by jumpFixHeight.
        if (differenceY == 0 && shouldResetGoneUp && firstBottomRatio > firstBottomRatioContant)
        {
            firstBottomRatio -= jumpFixHeight;
        }
        // Positive means the ball was below a bottom threshold and is being lifted on screen.
        if (differenceY > 0)
        {
            shouldResetGoneUp = true;
        }

        Vector2 targetScreenPosition = screenPosition + new Vector2(differenceX, differenceY);

        // The world point under the target pixel is taken at a depth equal to the camera's
        // distance from z = 0. Shifting the camera by (ball - that point) moves the ball onto the
        // target pixel. Only x and y change.
        Vector2 deltaPosition = ball.transform.position + transform.position - mainCamera.ScreenToWorldPoint(new Vector3(targetScreenPosition.x, targetScreenPosition.y, -mainCamera.transform.position.z));

        Vector3 newPosition = new Vector3(deltaPosition.x, deltaPosition.y, transform.position.z);
        setCameraPosition(newPosition);
    }

    /// <summary>
    /// A drag ends any running glide before panning.
    /// </summary>
    internal void HandleSingleFingerInput(Vector2 mouseDelta)
    {
        if (currentState == State.CANCELABLE)
        {
            if (cancelableCoroutine != null)
            {
                StopCoroutine(cancelableCoroutine);
            }
            switchCurrentState(State.FREE);
        }
        setCameraPosition(GetCameraPositionFromScreenDelta(mouseDelta));
    }

    internal void HandleSwipe(Vector2 swipeDelta, float deltaTime)
    {
        // The world distance between the screen origin and the swipe delta, at the z = 0 depth.
        // The sign makes the camera move opposite to the finger, so the scene follows it.
        // deltaTime must be positive.
        Vector2 deltaReal = mainCamera.ScreenToWorldPoint(new Vector3(0, 0, -mainCamera.transform.position.z)) - mainCamera.ScreenToWorldPoint(new Vector3(swipeDelta.x, swipeDelta.y, -mainCamera.transform.position.z));
        Vector2 cameraVelocity = deltaReal / deltaTime;

        Debug.LogWarning("deltaReal = " + deltaReal + "; deltaReal.magnitude = " + deltaReal.magnitude);
        Debug.LogWarning("deltaTime = " + deltaTime);
        Debug.LogWarning("cameraVelocity = " + deltaReal / deltaTime + "; cameraVelocity.magnitude = " + (deltaReal / deltaTime).magnitude);

        switchCurrentState(State.CANCELABLE);
        cancelableCoroutine = StartCoroutine(SwipeCameraWithSpeed(cameraVelocity, 1f));
    }

    /// <summary>
    /// Each frame the velocity is clamped to initialMagnitude · (1 - curve(t)), so it only shrinks:
    /// at t = 0.5 it is at most half. Its direction stays, and it reaches zero at moveTime. It uses
    /// WaitForEndOfFrame with Time.deltaTime as the step.
    /// </summary>
    IEnumerator SwipeCameraWithSpeed(Vector2 cameraVelocity, float moveTime)
    {
        float startTime = Time.time;
        Vector2 curCamVelocity = cameraVelocity;
        for (float timePerc = (Time.time - startTime) / moveTime; timePerc <= 1; timePerc = (Time.time - startTime) / moveTime)
        {
            float movePerc = smoothCameraMoveCurve.Evaluate(timePerc);

            curCamVelocity = Vector2.ClampMagnitude(curCamVelocity, cameraVelocity.magnitude * (1 - movePerc));
            Vector2 translation = curCamVelocity * Time.deltaTime;
            setCameraPosition(transform.position + new Vector3(translation.x, translation.y, 0));

            yield return new WaitForEndOfFrame();
        }

        switchCurrentState(State.FREE);
    }

    /// <summary>
    /// Same decay as SwipeCameraWithSpeed, but only z is applied, so the glide is a zoom held
    /// within the z limits.
    /// </summary>
    IEnumerator SwipeCameraWithSpeedZoom(Vector3 cameraVelocity, float moveTime)
    {
        float startTime = Time.time;
        Vector3 curCamVelocity = cameraVelocity;
        for (float timePerc = (Time.time - startTime) / moveTime; timePerc <= 1; timePerc = (Time.time - startTime) / moveTime)
        {
            float movePerc = smoothCameraMoveCurve.Evaluate(timePerc);

            curCamVelocity = Vector3.ClampMagnitude(curCamVelocity, cameraVelocity.magnitude * (1 - movePerc));
            Vector3 translation = curCamVelocity * Time.deltaTime;
            setCameraPosition(transform.position + new Vector3(0, 0, translation.z));

            yield return new WaitForEndOfFrame();
        }

        switchCurrentState(State.FREE);
    }

    /// <summary>
    /// Returns true only when a CANCELABLE state had a coroutine to stop. A stopped StopFolowing
    /// move never runs its own FREE callback, so this sets FREE itself.
    /// </summary>
    internal bool CancelAnyFreeMovement()
    {
        bool glideStopped = false;
        if (currentState == State.CANCELABLE)
        {
            if (cancelableCoroutine != null)
            {
                StopCoroutine(cancelableCoroutine);
                glideStopped = true;
            }
            switchCurrentState(State.FREE);
        }

        return glideStopped;
    }

    /// <summary>
    /// Converts a screen drag into a camera position by the same origin-versus-delta world offset
    /// as HandleSwipe. It keeps z.
    /// </summary>
    Vector3 GetCameraPositionFromScreenDelta(Vector2 screenDelta)
    {
        Vector3 oldPos = mainCamera.ScreenToWorldPoint(new Vector3(0, 0, -mainCamera.transform.position.z));
        Vector2 deltaPosition = oldPos + transform.position - mainCamera.ScreenToWorldPoint(new Vector3(screenDelta.x, screenDelta.y, -mainCamera.transform.position.z));
        return new Vector3(deltaPosition.x, deltaPosition.y, transform.position.z);
    }

    public void HandleCameraInput(Vector2 deltaPosition, float deltaMagnitude)
    {
        if (currentState == State.CANCELABLE)
        {
            if (cancelableCoroutine != null)
            {
                StopCoroutine(cancelableCoroutine);
            }
            switchCurrentState(State.FREE);
        }

        Vector3 desiredPosition = GetCameraPositionFromScreenDelta(deltaPosition);
        // Scales pinch magnitude to z: 100 moves 2 units, with positive toward the near limit
        // before clamping.
        desiredPosition += Vector3.forward * deltaMagnitude * 0.02f;
        setCameraPosition(desiredPosition);
    }

    public void CameraInputFinished(float deltaMagnitude, float deltaTime)
    {
        Debug.LogWarning("deltaMagnitude = " + deltaMagnitude + "; deltaTime = " + deltaTime);
        // Example: a magnitude of 10 over 0.05 s gives 10 / 2.5 = 4, which starts a zoom glide at
        // 4 units/s. Values between -2 and 2 end with no glide.
        float scrollSpeed = deltaMagnitude / (50 * deltaTime);

        if (scrollSpeed > 2)
        {
            switchCurrentState(State.CANCELABLE);
            cancelableCoroutine = StartCoroutine(SwipeCameraWithSpeedZoom(Vector3.forward * scrollSpeed, 1f));
        }
        else if (scrollSpeed < -2)
        {
            switchCurrentState(State.CANCELABLE);
            cancelableCoroutine = StartCoroutine(SwipeCameraWithSpeedZoom(Vector3.forward * scrollSpeed, 1f));
        }
    }

    internal void PanCamOnScene(Action panEndCallback)
    {
        Vector2 currentPos = transform.position;
        Vector3 toMove = GetBestCameraPosition();
        Vector2 moveVec = new Vector2(toMove.x, toMove.y) - currentPos;
        float movementSpeedFactor = 5f;
        // Duration grows with xy distance at 5 units/s: 10 units take 2 s, after a 0.5 s delay. A
        // zero distance gives moveTime 0, and moveCameraSmooth then snaps.
        float moveTime = moveVec.magnitude / movementSpeedFactor;
        StartCoroutine(moveCameraSmooth(toMove, moveTime, panEndCallback, 0.5f));
    }

    /// <summary>
    /// Calls back at once when the ball lies strictly inside the hard borders. Otherwise it glides
    /// to the best framing in RETURNING and then calls back in FREE.
    /// </summary>
    public void ShowBallForShot(Action playerVisible)
    {
        if (IsPlayerAndBallVisible())
        {
            if (playerVisible != null)
            {
                playerVisible();
            }

            return;
        }

        switchCurrentState(State.RETURNING);
        ReturnToGoodLocation(playerVisible);
    }

    public void ReturnToBestPosition(Action callback = null)
    {
        StartCoroutine(moveCameraSmooth(GetBestCameraPosition(), 1f, callback));
    }

    /// <summary>
    /// Leaves LOCKED by gliding to the best framing over 2 s. Touch input can interrupt the glide,
    /// and it ends in FREE.
    /// </summary>
    public void StopFolowing()
    {
        switchCurrentState(State.CANCELABLE);
        cancelableCoroutine = StartCoroutine(moveCameraSmooth(GetBestCameraPosition(), 2f, () => { switchCurrentState(State.FREE); } ));
    }

    /// <summary>
    /// Uses the same rectangle as the hard borders in MoveCameraFollow, with strict inequalities,
    /// so a ball exactly on a border counts as not visible.
    /// </summary>
    bool IsPlayerAndBallVisible()
    {
        Vector2 screenPosition = mainCamera.WorldToScreenPoint(ball.transform.position);
        return screenPosition.x > leftBorderRatio * Screen.width &&
               screenPosition.x < rightBorderRatio * Screen.width &&
               screenPosition.y > bottomBorderRatio * Screen.height &&
               screenPosition.y < topBorderRatio * Screen.height;
    }

    private void ReturnToGoodLocation(Action finished = null)
    {
        StartCoroutine(moveCameraSmooth(GetBestCameraPosition(), 1f, () =>
        {
            switchCurrentState(State.FREE);
            if (finished != null)
            {
                finished();
            }
        }));
    }

    internal void GoToCenterCinematicView(Vector3 position, float cameraZ = -25, float transitionTime = 2, Action atPosition = null)
    {
        // Centers on the position instead of using the framing ratios. moveCameraSmooth still
        // clamps the target.
        Vector3 desiredPosition = new Vector3(position.x, position.y, cameraZ);

        StartCoroutine(moveCameraSmooth(desiredPosition, transitionTime, () => { if (atPosition != null) { atPosition(); } } ));
        // Leaving LOCKED keeps FixedUpdate from fighting the move.
        switchCurrentState(State.FREE);
    }

    internal void GoToCinematicView(Vector3 position, float cameraZ = -25, float transitionTime = 2, Action atPosition = null)
    {
        Vector3 desiredPosition = GetBestCameraPositionForPosition(position, cameraZ);

        StartCoroutine(moveCameraSmooth(desiredPosition, transitionTime, () => { if (atPosition != null) { atPosition(); } }));
        switchCurrentState(State.FREE);
    }

    public void CinematicShowAt(Vector3 position, float cameraZ = -25)
    {
        Vector3 bestPos = GetBestCameraPositionForPosition(position, cameraZ);
        setCameraPosition(bestPos);
    }

    /// <summary>
    /// The walking zones give the vertical screen ratio for the ball. The turn check puts it at
    /// 0.66 or 0.33 of the width. The camera is shifted so the ball lands on that pixel, as in
    /// MoveCameraFollow. The result is not clamped; callers clamp it.
    /// </summary>
    Vector3 GetBestCameraPosition()
    {
        float ySplitRatio = walkingZones.VerticalCameraPositionRatio(ball.transform.position);

        float sidePos = turnLeftCollider != null && turnLeftCollider.ShouldTurnLeft(ball.transform.position) ? 0.66f : 0.33f; //0.66f is towards right, and viceversa

        Vector2 deltaPosition = ball.transform.position + transform.position - mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * sidePos, Screen.height * ySplitRatio, -mainCamera.transform.position.z));
        return new Vector3(deltaPosition.x, deltaPosition.y, transform.position.z);
    }

    Vector3 GetBestCameraPositionForPosition(Vector3 position, float cameraZ)
    {
        float ySplitRatio = walkingZones.VerticalCameraPositionRatio(position);

        float sidePos = turnLeftCollider != null && turnLeftCollider.ShouldTurnLeft(position) ? 0.66f : 0.33f; //0.66f is towards right, and viceversa

        // The world point is measured at depth -cameraZ, so the xy offset matches the framing at
        // the target zoom, not the current one.
        Vector2 deltaPosition = position + transform.position - mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * sidePos, Screen.height * ySplitRatio, -cameraZ));
        return new Vector3(deltaPosition.x, deltaPosition.y, cameraZ);
    }

    public Vector3 GetBestCameraPositionNextBallPos(Vector3 ballPos)
    {
        float ySplitRatio = walkingZones.VerticalCameraPositionRatio(ballPos);

        float sidePos = turnLeftCollider != null && turnLeftCollider.ShouldTurnLeft(ballPos) ? 0.66f : 0.33f; //0.66f is towards right, and viceversa

        Vector2 deltaPosition = ballPos + transform.position - mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * sidePos, Screen.height * ySplitRatio, -mainCamera.transform.position.z));
        return new Vector3(deltaPosition.x, deltaPosition.y, transform.position.z);
    }

    /// <summary>
    /// The target is clamped once, before the delay. The start point is read after the delay. If
    /// moveTime is 0, the first ratio is 0/0 = NaN, the loop test fails, and the camera snaps
    /// straight to the target. The final assignment covers the last frame, which overshoots past 1.
    /// </summary>
    public IEnumerator moveCameraSmooth(Vector3 newPosition, float moveTime, Action finished = null, float delay = 0)
    {
        newPosition = GetSafeCameraPosition(newPosition);

        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }

        float startTime = Time.time;
        Vector3 startPosition = transform.position;
        Vector3 deltaPosition = newPosition - startPosition;

        for (float timePerc = (Time.time - startTime) / moveTime; timePerc <= 1; timePerc = (Time.time - startTime) / moveTime)
        {
            float movePerc = smoothCameraMoveCurve.Evaluate(timePerc);
            transform.position = startPosition + deltaPosition * movePerc;
            yield return null;
        }
        transform.position = newPosition;
        if (finished != null)
        {
            finished();
        }
    }

    void setCameraPosition(Vector3 position)
    {
        transform.position = GetSafeCameraPosition(position);
    }

    /// <summary>
    /// First clamps z into [far limit, -18]. It then offsets x and y by the visible half-width and
    /// half-height at that distance. Example: at z = -20 the half-height is ≈ 3.17 and, at aspect
    /// 1.78, the half-width is ≈ 5.64, so with a lower-left x of 0 the camera x stays at or above
    /// 5.64. When the view is wider than the area, the left and bottom checks win.
    /// </summary>
    Vector3 GetSafeCameraPosition(Vector3 desiredPosition)
    {
        if (desiredPosition.z > closestZposition)
        {
            desiredPosition.z = closestZposition;
        }
        else if (desiredPosition.z < farthestZposition)
        {
            desiredPosition.z = farthestZposition;
        }

        float verticalDiff = tanHalfFOV * Mathf.Abs(desiredPosition.z);
        float horizontalDiff = verticalDiff * aspectRatio;

        if (desiredPosition.x < lowerLeftCornerLimit.position.x + horizontalDiff)
        {
            desiredPosition.x = lowerLeftCornerLimit.position.x + horizontalDiff;
        }
        else if (desiredPosition.x > upperRightCornerLimit.position.x - horizontalDiff)
        {
            desiredPosition.x = upperRightCornerLimit.position.x - horizontalDiff;
        }

        if (desiredPosition.y < lowerLeftCornerLimit.position.y + verticalDiff)
        {
            desiredPosition.y = lowerLeftCornerLimit.position.y + verticalDiff;
        }
        else if (desiredPosition.y > upperRightCornerLimit.position.y - verticalDiff)
        {
            desiredPosition.y = upperRightCornerLimit.position.y - verticalDiff;
        }

        return desiredPosition;
    }

    /// <summary>
    /// World x of the right edge of the view on the z = 0 plane, at the current position.
    /// </summary>
    public float GetRightCameraLimitX()
    {
        float verticalDiff = tanHalfFOV * Mathf.Abs(transform.position.z);
        float horizontalDiff = verticalDiff * aspectRatio;

        return transform.position.x + horizontalDiff;
    }

    public float GetHorizontalCameraWidth()
    {
        float verticalDiff = tanHalfFOV * Mathf.Abs(transform.position.z);
        float horizontalDiff = verticalDiff * aspectRatio;

        return horizontalDiff;
    }

    /// <summary>
    /// Only records the state; running coroutines continue.
    /// </summary>
    void switchCurrentState(State newState)
    {
        currentState = newState;
    }

    public void SetStateCancelable()
    {
        switchCurrentState(State.CANCELABLE);
    }

    #region Menu Camera

    /// <summary>
    /// Forces FREE so following stops during the transition.
    /// </summary>
    public void MenuSwitchCamera(Action<float> menuCameraOffset, Action finished)
    {
        switchCurrentState(State.FREE);
        StartCoroutine(MenuCameraSwitchEnumerator(menuCameraOffset, finished));
    }

    private IEnumerator MenuCameraSwitchEnumerator(Action<float> menuCameraOffset, Action finished)
    {
        Vector3 newPosition;
        float topPosition;
        float startVolume, deltaVolume;
        // The direction depends only on height: below the upper limit it goes up and remembers the
        // current spot, otherwise it returns to bottomPosition. The audio fades to 0 going up and
        // back to the saved volume going down.
        if (transform.position.y < upperRightCornerLimit.position.y)
        {
            float menuCameraYPosition = GetCameraMenuUpYPosition();

            newPosition = new Vector3(transform.position.x, menuCameraYPosition, transform.position.z);
            topPosition = menuCameraYPosition;
            
            bottomPosition = transform.position;
            startVolume = atmospericVolume;
            deltaVolume = -atmospericVolume;
        }
        else
        {
            newPosition = bottomPosition;
            topPosition = transform.position.y;
            startVolume = 0f;
            deltaVolume = atmospericVolume;
        }

        float startTime = Time.time;
        Vector3 startPosition = transform.position;
        Vector3 deltaPosition = newPosition - startPosition;
        // Distance over verticalCameraSpeed: 16 units at 8 takes 2 s.
        float moveTime = deltaPosition.magnitude / verticalCameraSpeed;

        for (float timePerc = (Time.time - startTime) / moveTime; timePerc <= 1; timePerc = (Time.time - startTime) / moveTime)
        {
            float movePerc = CommonConstants.SMOOTH_ANIMATION_CURVE.Evaluate(timePerc);
            transform.position = startPosition + deltaPosition * movePerc;

            float verticalDiff = tanHalfFOV * Mathf.Abs(transform.position.z);
            // How far below the top the camera is, measured in visible screen heights: 0 at the
            // top and 1 one full view lower.
            float offset = (topPosition - transform.position.y) / (2 * verticalDiff);
            menuCameraOffset(offset);

            if (atmospericAudioSource != null)
            {
                atmospericAudioSource.volume = startVolume + deltaVolume * movePerc;
            }

            yield return null;
        }

        transform.position = newPosition;
        if (atmospericAudioSource != null)
        {
            atmospericAudioSource.volume = startVolume + deltaVolume;
        }
        // Called without a null check, so callers must pass a delegate.
        finished();
    }

    /// <summary>
    /// With the marker, returns the height whose lower view edge at the marker's depth (its z minus
    /// the negative camera z) sits at the marker's y. Without it, returns the height whose lower
    /// view edge on the z = 0 plane sits at the upper limit, placing the view just above the level:
    /// at z = -20 that is ≈ 3.17 above it.
    /// </summary>
    float GetCameraMenuUpYPosition()
    {
        if (topBottomMenuPosition != null)
        {
            return topBottomMenuPosition.position.y + tanHalfFOV * (Mathf.Abs(transform.position.z) + topBottomMenuPosition.position.z);
        }
        else
        {
            return upperRightCornerLimit.position.y + tanHalfFOV * Mathf.Abs(transform.position.z);
        }
    }

    #endregion
}
