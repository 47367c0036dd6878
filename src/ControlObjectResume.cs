/*
 * Base for level objects that take the ball, act on it and then let play resume through a stored
 * callback. Triggering is tested with the ball's collider and position, ExecuteControl receives
 * the ball itself, and ControlFinished is public.
 */
using System;
using UnityEngine;

public abstract class ControlObjectResume : ResetableGameObject
{
    Action controlResumeCallback;
    protected ZuckoController zucko;

    private void Awake()
    {
        zucko = FindObjectOfType<ZuckoController>();
    }

    public void SetCallbacks(Action controlResumeCallback)
    {
        this.controlResumeCallback = controlResumeCallback;
    }

    public override void ResetState()
    {
        Debug.Log("ResetState default implementation for ControlObjectResume");
    }

    public abstract bool IsControlObjectTriggered(Collider2D ballCollider, Vector2 ballPosition);

    public abstract void ExecuteControl(TheBall ball);

    public void ControlFinished()
    {
        if (controlResumeCallback != null)
        {
            controlResumeCallback();
        }
    }
}
