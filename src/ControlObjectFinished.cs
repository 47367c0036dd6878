/*
 * Base for level objects that take over from the player and report completion through a stored
 * callback. Subclasses decide when they trigger and what they do, and call ControlFinished when
 * they are done; the player controller is looked up once in Awake.
 */
using System;
using UnityEngine;

public abstract class ControlObjectFinished : ResetableGameObject
{
    Action controlFinishedCallback;
    protected ZuckoController zucko;

    private void Awake()
    {
        zucko = FindObjectOfType<ZuckoController>();
    }

    public void SetCallbacks(Action controlFinishedCallback)
    {
        this.controlFinishedCallback = controlFinishedCallback;
    }

    public override void ResetState()
    {
        Debug.Log("ResetState default implementation for ControlObjectFinished");
    }

    public abstract bool IsControlObjectTriggered(Collider2D col);

    public abstract void ExecuteControl();

    protected void ControlFinished()
    {
        // With no callback set, completion is silently not reported.
        if (controlFinishedCallback != null)
        {
            controlFinishedCallback();
        }
    }
}
