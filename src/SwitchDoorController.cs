/*
 * Operates a door that slides between its closed and open marker positions each time the switch is
 * pressed. While the door moves, the state is SWITCHING and further presses are ignored. The
 * coroutine sets the final state and plays the matching switch animation when it finishes. When
 * the scene has a flying grid, the door also blocks a node of it, and it exposes open and close
 * callbacks for listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Commons;

public class SwitchDoorController : BaseSwitchController
{
    private enum State
    {
        OPEN, CLOSED, SWITCHING
    }

    [SerializeField] private Transform door;
    [SerializeField] private Transform closedPosition;
    [SerializeField] private Transform openedPosition;

    [Space]
    [SerializeField] private int nodeID;

    private State currentState;
    /// <summary>
    /// Null when the scene has no grid; every use checks for that.
    /// </summary>
    private AdvanceFlyingGrid flyingGrid;

    public System.Action openAction;
    public System.Action closeAction;

    protected override void Start() {
        base.Start();

        flyingGrid = FindObjectOfType<AdvanceFlyingGrid>();

        // The door always starts closed, with its grid node disabled.
        currentState = State.CLOSED;
        door.position = closedPosition.position;
        if (flyingGrid != null) {
            flyingGrid.DisableNode(nodeID);
        }
    }

    protected override void SwitchPressed()
    {
        switch (currentState) {
            case State.OPEN:
                currentState = State.SWITCHING;
                if (flyingGrid != null) {
                    flyingGrid.DisableNode(nodeID);
                }
                // The move takes 2 seconds; the off animation plays only once the door has fully
                // closed, while closeAction fires right away.
                StartCoroutine(changeStateSmooth(State.CLOSED, 2, () =>
                {
                    PlayOffAnimation();
                }));

                //Trigger zucko events if any are listening
                if(closeAction != null) closeAction();
                break;
            case State.CLOSED:
                currentState = State.SWITCHING;
                if (flyingGrid != null) {
                    flyingGrid.EnableNode();
                }
                StartCoroutine(changeStateSmooth(State.OPEN, 2, () =>
                {
                    PlayOnAnimation();
                }));

                //Trigger zucko events if any are listening
                if(openAction != null) openAction();
                break;
            case State.SWITCHING:
                break;
        }
    }

    private IEnumerator changeStateSmooth(State newState, float moveTime, System.Action endAction) {
        Vector3 newPosition;
        if (newState == State.OPEN) {
            newPosition = openedPosition.position;
        } else {
            newPosition = closedPosition.position;
        }

        float startTime = Time.time;
        Vector3 startPosition = door.position;
        Vector3 deltaPosition = newPosition - startPosition;

        float timePerc;
        // timePerc runs from 0 to just above 1 over moveTime. For example, with moveTime 2, one
        // second in gives 0.5, which the smoothing curve turns into the share of the path covered.
        while((timePerc = (Time.time - startTime) / moveTime) <= 1) {
            float movePerc = CommonConstants.SMOOTH_ANIMATION_CURVE.Evaluate(timePerc);

            door.position = startPosition + deltaPosition * movePerc;

            yield return null;
        }

        // Snaps to the exact target, since the last frame inside the loop usually stops short of
        // it.
        door.position = newPosition;
        // The state leaves SWITCHING only here, which lets presses work again.
        currentState = newState;
        endAction();
    }

    public override void ResetState()
    {
        // Stopping the coroutine skips its state change and end animation, so the door is closed
        // directly; a door that is already closed needs nothing.
        if (currentState == State.OPEN || currentState == State.SWITCHING) {
            StopAllCoroutines();
            if (flyingGrid != null) {
                flyingGrid.DisableNode(nodeID);
            }
            currentState = State.CLOSED;
            door.position = closedPosition.position;
        }
    }
}
