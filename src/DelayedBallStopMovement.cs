/*
 * Abstract base whose subclasses decide, for a ball collider, whether to delay a stop, and run
 * that delay.
 */
using UnityEngine;
using System;

public abstract class DelayedBallStopMovement : MonoBehaviour
{
    public abstract void ExecuteDelay(Action hazardOccured);

    public abstract bool ShouldDelayStop(Collider2D ballCollider);

}
