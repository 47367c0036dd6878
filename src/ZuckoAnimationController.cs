/*
 * Drives track 0 of a Spine skeleton through idle, walking, flight and shot animations, and
 * reports clip completions and named clip events back through actions the caller supplies. Each
 * public call replaces the current clip with SetAnimation and often queues the looping idle clip
 * behind it, while the private animState records which phase the character is in. LateUpdate runs
 * a random countdown only in IDLE and PREPARE, and when it expires it rolls for an occasional
 * extra clip. Start must run before any other call, since every method uses the cached
 * spineAnimationState.
 */
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class ZuckoAnimationController : MonoBehaviour
{
    [HeaderAttribute("Graphics")]
    public SkeletonAnimation skeletonAnimation;

    [Space(20)]
    [HeaderAttribute("ANIMATION NAMES")]

    [HeaderAttribute("Idle")]
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string idleAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string lookArroundAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string scratchingAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string victoryAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string angryAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string lookDownAnimationName;

    [Space(10)]
    [HeaderAttribute("Walk")]
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string idleToWalkAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string walkAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string walkToIdleAnimationName;

    [Space(10)]
    [HeaderAttribute("Flight")]
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string startFlightAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string flightAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string endFlightAnimationName;

    [Space(10)]
    [HeaderAttribute("Strikes")]
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string turnAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string turnBackAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string happyShotAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string stepShotAnimationName;
    [Space(5)]
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string strongSwingAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string mediumSwingAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string chipSwingAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string lowSwingAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string sandSwingAnimationName;
    [SpineAnimation(dataField: "skeletonAnimation")]
    public string putSwingAnimationName;

    public Spine.AnimationState spineAnimationState;
    /// <summary>
    /// The phase used by LateUpdate and by the completion handlers; the calling methods set it
    /// rather than reading it from the Spine track, so it can differ from the clip actually
    /// playing.
    /// </summary>
    private ZuckoAnimationState animState;

    public enum ZuckoAnimationState
    {
        IDLE,
        PREPARE,
        FLIGHT,
        SWING,
        WALKING,
        TRANSISION,
        EXTRAPERPARE,
        EXTRAIDLE,
        FLIGHT_IDLE
    }

    private float angryTriggerDistance = 2f;
    private float angryTriggerHoleDistance = 1.2f;

    /// <summary>
    /// Bounds in seconds for the random idle countdown that BackToIdle draws.
    /// </summary>
    public float minTimeForIdleSwitch;
    public float maxTimeForIdleSwitch;
    [Range(0f, 1f)]
    public float chanceForDancing;
    /// <summary>
    /// Dancing and stepping split the unit range into consecutive bands, so both stay reachable as
    /// set only while their sum is at most 1.
    /// </summary>
    [Range(0f, 1f)]
    public float chanceForStepping;
    /// <summary>
    /// Fixed bands for DecideAnimationIdle: a roll below 0.05 scratches, a roll between 0.05 and
    /// 0.20 looks around, and any other roll plays nothing extra.
    /// </summary>
    private float chanceForBalls = 0.05f;
    private float chanceForLookAround = 0.15f;
    private float timeIdle = 15;

    public float minTimeForPrepareSwitch;
    public float maxTimeForPrepareSwitch;
    public float failDistance;
    private Vector3 ballStartPos;
    private Vector3 ballEndPos;
    private float lastShotPower = 0;

    private float timePrepare = 5;

    /// <summary>
    /// Raised each time the turn-back of a finished shot completes, before the action passed to
    /// ShotFinished.
    /// </summary>
    public Action backToIdleFromShot { get; set; }
    /// <summary>
    /// Raised when the turn-back started by ShotCancel completes, before that call's own action.
    /// </summary>
    public Action onShotCancel { get; set; }

    /// <summary>
    /// Caches the animation state that every other method uses, then starts idling and arms the
    /// first countdown.
    /// </summary>
    void Start()
    {
        spineAnimationState = skeletonAnimation.AnimationState;
        StartIdle();
    }

    public void StartFlight()
    {
        // Repeated calls during flight do not restart the take-off clip; after StopInFlight the
        // state is FLIGHT_IDLE, so a new call replays it.
        if (animState != ZuckoAnimationState.FLIGHT)
        {
            spineAnimationState.SetAnimation(0, startFlightAnimationName, false);
            // The flight loop is queued to begin when the non-looping take-off clip ends.
            spineAnimationState.AddAnimation(0, flightAnimationName, true, 0f);
            animState = ZuckoAnimationState.FLIGHT;
        }
    }
    /// <summary>
    /// Switches straight to the idle loop with no transition clip.
    /// </summary>
    internal void StartIdle()
    {
        spineAnimationState.SetAnimation(0, idleAnimationName, true);
        BackToIdle();
    }

    /// <summary>
    /// Changes only the state; the flight loop keeps playing.
    /// </summary>
    public void StopInFlight()
    {
        animState = ZuckoAnimationState.FLIGHT_IDLE;
    }

    /// <summary>
    /// touchDown fires on the landing clip's event whose string value is BOOM, and animationEnd
    /// fires when the clip completes; the state moves to IDLE only then.
    /// </summary>
    public void StopFlight(Action animationEnd, Action touchDown)
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, endFlightAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            animationEnd?.Invoke();
            BackToIdle();
        };

        te.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {
            if (e.stringValue.Equals("BOOM"))
                touchDown?.Invoke();
        };

        // Queued after the landing clip so the character loops idle once it ends.
        spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);
    }

    /// <summary>
    /// animState stays as it was, normally WALKING, until the walk-to-idle clip completes, so no
    /// idle extra starts during the transition.
    /// </summary>
    public void StopWalking(Action callback)
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, walkToIdleAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            callback?.Invoke();
            BackToIdle();
        };
        spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);
    }

    public void StartWalking(Action animationLoopStart = null)
    {
        Debug.Log($"StartWalking ");
        // Set first so the idle and prepare countdowns stop as soon as walking is requested.
        animState = ZuckoAnimationState.WALKING;
        TrackEntry te = spineAnimationState.SetAnimation(0, idleToWalkAnimationName, false);
        // Only the transition clip is sped up, so an animation that replaces it before it
        // completes plays at its own speed.
        te.TimeScale = 1.3f;
        spineAnimationState.AddAnimation(0, walkAnimationName, true, 0f);
        // The handler sits on the transition entry, so the action fires as the queued walk loop
        // takes over.
        te.Complete += delegate (TrackEntry trackEntry)
        {
            animationLoopStart?.Invoke();
        };
    }

    /// <summary>
    /// Each Execute method plays one swing clip, calls onHit on that clip's hit event and chains
    /// into ShotFinished when the clip completes; the event strings differ by clip, with chip, put
    /// and sand sharing one and medium and low sharing another.
    /// </summary>
    public void ExecuteChipShot(Action onHit = null)
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, chipSwingAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            ShotFinished();
        };

        te.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {
            if (e.stringValue.Equals("swing_med.Hit"))
                onHit?.Invoke();
        };

        // SWING is set after the clip starts; ShotFinished later checks it to tell whether another
        // shot was prepared meanwhile.
        animState = ZuckoAnimationState.SWING;
    }

    public void ExecuteMediumShot(Action onHit = null)
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, mediumSwingAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            ShotFinished();
        };

        te.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {
            if (e.stringValue.Equals("HIt"))
                onHit?.Invoke();
        };

        animState = ZuckoAnimationState.SWING;
    }

    public void ExecuteStrongShot(Action onHit = null)
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, strongSwingAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            ShotFinished();
        };

        te.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {
            if (e.stringValue.Equals("swing_strong.Hit"))
                onHit?.Invoke();
        };

        animState = ZuckoAnimationState.SWING;
    }

    public void ExecutePutShot(Action onHit = null)
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, putSwingAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            ShotFinished();
        };

        te.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {
            if (e.stringValue.Equals("swing_med.Hit"))
                onHit?.Invoke();
        };

        animState = ZuckoAnimationState.SWING;
    }
    public void ExecuteSandShot(Action onHit = null)
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, sandSwingAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {

            ShotFinished();
        };

        te.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {
            if (e.stringValue.Equals("swing_med.Hit"))
                onHit?.Invoke();
        };

        animState = ZuckoAnimationState.SWING;
    }
    public void ExecuteLowSwingShot(Action onHit = null)
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, lowSwingAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {

            ShotFinished();
        };

        te.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {
            if (e.stringValue.Equals("HIt"))
                onHit?.Invoke();
        };

        animState = ZuckoAnimationState.SWING;
    }
    /// <summary>
    /// Plays the turn-back clip and queues idle; on completion both actions run, and a
    /// PrepareForShot call made during the turn-back leaves PREPARE intact instead of returning to
    /// IDLE.
    /// </summary>
    public void ShotFinished(Action shotFinished = null)
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, turnBackAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            backToIdleFromShot?.Invoke();
            shotFinished?.Invoke();
            if (animState == ZuckoAnimationState.SWING) //Is not waiting to execute other shot
                BackToIdle();
        };
        spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);
    }

    public void ShotCancel(Action shotFinished = null)
    {
        // TRANSISION stops both countdowns while turning back; unlike ShotFinished, completion
        // always returns to IDLE.
        animState = ZuckoAnimationState.TRANSISION;
        TrackEntry te = spineAnimationState.SetAnimation(0, turnBackAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            onShotCancel?.Invoke();
            shotFinished?.Invoke();
            BackToIdle();
        };
        spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);
    }
    /// <summary>
    /// The turn clip plays 1.5 times faster and nothing is queued after it, so it stays the current
    /// track entry until a prepare extra or a shot replaces it.
    /// </summary>
    public void PrepareForShot()
    {
        TrackEntry te = spineAnimationState.SetAnimation(0, turnAnimationName, false);
        te.timeScale = 1.5f;
        _preprareForShot();
    }

    /// <summary>
    /// Shared by PrepareForShot and the end of each prepare extra clip: re-enters PREPARE and draws
    /// a fresh countdown.
    /// </summary>
    private void _preprareForShot()
    {
        animState = ZuckoAnimationState.PREPARE;
        timePrepare = Random.Range(minTimeForPrepareSwitch, maxTimeForPrepareSwitch);
    }

    /// <summary>
    /// Rearms the idle countdown; for example, with bounds 4 and 8 a draw of 6.5 makes LateUpdate
    /// choose an idle extra about 6.5 seconds later.
    /// </summary>
    void BackToIdle()
    {
        animState = ZuckoAnimationState.IDLE;
        timeIdle = Random.Range(minTimeForIdleSwitch, maxTimeForIdleSwitch);
    }

    /// <summary>
    /// Only IDLE and PREPARE count down; every other state, including EXTRAIDLE and EXTRAPERPARE
    /// while an extra clip plays, freezes the timers so a second extra cannot start over the first.
    /// </summary>
    void LateUpdate()
    {
        if (animState == ZuckoAnimationState.IDLE)
        {
            timeIdle -= Time.deltaTime;
            if (timeIdle < 0)
            {
                DecideAnimationIdle();
            }
        }
        else if (animState == ZuckoAnimationState.PREPARE)
        {
            timePrepare -= Time.deltaTime;
            if (timePrepare < 0)
            {
                DecideAnimationPreparing();
            }
        }
    }

    /// <summary>
    /// Neither this method nor SetHappyAnim queues idle or leaves EXTRAIDLE, so the countdowns stay
    /// paused until another call such as StartIdle or StartWalking sets a new state.
    /// </summary>
    public void SetAngryAnim(Action moveCallback)
    {
        animState = ZuckoAnimationState.EXTRAIDLE;
        TrackEntry te = spineAnimationState.SetAnimation(0, angryAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            moveCallback?.Invoke();
        };
    }

    public void SetHappyAnim(Action animCallback)
    {
        animState = ZuckoAnimationState.EXTRAIDLE;
        TrackEntry te = spineAnimationState.SetAnimation(0, victoryAnimationName, false);
        te.Complete += delegate (TrackEntry trackEntry)
        {
            animCallback?.Invoke();
        };
    }

    public void SetStartBallPos(Vector3 pos)
    {
        ballStartPos = pos;
    }

    public void SetEndBallPos(Vector3 pos)
    {
        ballEndPos = pos;
    }

    public void SetLastShotPower(float power)
    {
        lastShotPower = power;
    }

    /// <summary>
    /// With the fixed chances, a roll of 0.03 plays scratching, 0.12 looks around because 0.05 &lt;
    /// 0.12 &lt; 0.20, and 0.5 only redraws the countdown; a roll exactly equal to 0.05 falls to
    /// the last branch.
    /// </summary>
    private void DecideAnimationIdle()
    {
        float randomValue = Random.value;
        if (randomValue < chanceForBalls)
        {
            animState = ZuckoAnimationState.EXTRAIDLE;
            // Each idle extra queues the idle loop behind it and rearms the countdown on
            // completion, while EXTRAIDLE keeps LateUpdate from deciding again in the meantime.
            TrackEntry te = spineAnimationState.SetAnimation(0, scratchingAnimationName, false);
            te.Complete += delegate (TrackEntry trackEntry) {
                BackToIdle();
            };
            spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);
        }
        else if (chanceForBalls < randomValue && randomValue < chanceForBalls + chanceForLookAround)
        {
            animState = ZuckoAnimationState.EXTRAIDLE;
            TrackEntry te = spineAnimationState.SetAnimation(0, lookArroundAnimationName, false);
            te.Complete += delegate (TrackEntry trackEntry)
            {
                BackToIdle();
            };
            spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);
        }
        else
        {
            BackToIdle();
        }
    }

    /// <summary>
    /// Uses the same banding with the inspector chances: with dancing 0.2 and stepping 0.3, a roll
    /// of 0.1 dances, 0.4 steps, and 0.7 only redraws timePrepare while staying in PREPARE.
    /// </summary>
    private void DecideAnimationPreparing()
    {
        float randomValue = Random.value;
        if (randomValue < chanceForDancing)
        {
            animState = ZuckoAnimationState.EXTRAPERPARE;
            TrackEntry te = spineAnimationState.SetAnimation(0, happyShotAnimationName, false);
            // Completion returns to PREPARE with a new countdown; no clip is queued, so the
            // finished clip remains the track's current entry.
            te.Complete += delegate (TrackEntry trackEntry) {
                _preprareForShot();
            };
        }
        else if (chanceForDancing < randomValue && randomValue < chanceForDancing + chanceForStepping)
        {
            animState = ZuckoAnimationState.EXTRAPERPARE;
            TrackEntry te = spineAnimationState.SetAnimation(0, stepShotAnimationName, false);
            te.Complete += delegate (TrackEntry trackEntry) {
                _preprareForShot();
            };
        }
        else
        {
            timePrepare = Random.Range(minTimeForPrepareSwitch, maxTimeForPrepareSwitch);
        }
    }
}
