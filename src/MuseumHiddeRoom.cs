/*
 * Opens and closes a hidden room when its switch is pressed. The floor slides between two markers
 * while both covers fade, becoming transparent when opening and opaque when closing. A press while
 * SWITCHING is ignored, so each transition finishes before the next one begins; opening takes 2
 * seconds and closing takes 1. Opening also tries to trigger the secret basement achievement when
 * the achievement manager exists.
 */
using System.Collections;
using UnityEngine;

public class MuseumHiddeRoom : BaseSwitchController
{
    [SerializeField]
    private SpriteRenderer cover;

    [SerializeField]
    private SpriteRenderer cover2;

    [SerializeField]
    private Transform movingFloor;

    [SerializeField]
    private Transform closedPosition;

    [SerializeField]
    private Transform openedPosition;

    private State currentState;

    private enum State
    {
        OPEN,
        CLOSED,
        SWITCHING
    }

    protected override void Start()
    {
        base.Start();
        SetInitialState();
    }

    void SetInitialState()
    {
        currentState = State.CLOSED;
        movingFloor.position = closedPosition.position;
        Color newColor = cover.color;
        newColor.a = 1f;
        cover.color = newColor;
        // cover2 takes cover's whole colour, so both covers share one colour after this.
        cover2.color = newColor;
    }

    protected override void SwitchPressed()
    {
        switch (currentState)
        {
            case State.OPEN:
                currentState = State.SWITCHING;
                StartCoroutine(changeStateSmooth(State.CLOSED, 1f, () =>
                {
                    PlayOffAnimation();
                }));
                break;
            case State.CLOSED:
                currentState = State.SWITCHING;
                StartCoroutine(changeStateSmooth(State.OPEN, 2f, () =>
                {
                    PlayOffAnimation();
                }));
                break;
            case State.SWITCHING:
                break;
        }
    }

    IEnumerator changeStateSmooth(State newState, float moveTime, System.Action endAction)
    {
        Vector3 newPosition;
        float newAlpha;

        if (newState == State.OPEN)
        {
            if (AchievementManager.instance != null)
            {
                AchievementManager.instance.TryToTriggerAchievement(AchievementManager.AchievementID.SecretBasement);
            }
            newPosition = openedPosition.position;
            newAlpha = 0f;
        } else
        {
            newPosition = closedPosition.position;
            newAlpha = 1f;
        }

        float startTime = Time.time;
        Vector3 startPosition = movingFloor.position;
        Vector3 deltaPosition = newPosition - startPosition;

        var startAlpha = cover.color.a;
        var delatAlpha = newAlpha - startAlpha;

        while (true)
        {
            // timePerc is elapsed time over moveTime, so 1 second into a 2 second opening gives
            // 0.5, which the smoothing curve maps to the move fraction.
            var timePerc = (Time.time - startTime) / moveTime;
            if (timePerc <= 1)
            {
                var movePerc = Commons.CommonConstants.SMOOTH_ANIMATION_CURVE.Evaluate(timePerc);
                movingFloor.position = startPosition + deltaPosition * movePerc;
                var coverColor = cover.color;
                coverColor.a = startAlpha + delatAlpha * movePerc;
                cover.color = coverColor;
                cover2.color = coverColor;
                yield return null;
            } else
            {
                break;
            }
        }

        // Final values are set exactly because the last frame inside the loop can stop short of
        // timePerc 1.
        movingFloor.position = newPosition;
        var finalColor = cover.color;
        finalColor.a = newAlpha;
        cover.color = finalColor;
        cover2.color = finalColor;
        // The new state is set only at the end, which keeps presses blocked for the whole move.
        currentState = newState;
        endAction();
    }

    public override void ResetState()
    {
        // Stopping the coroutine first means a half-finished switch cannot later overwrite the
        // closed state.
        StopAllCoroutines();
        SetInitialState();
    }
}
