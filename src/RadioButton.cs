/*
 * Animates a two-state toggle. A knob slides between two anchored positions through a TweenPos
 * while a fill image scales between zero and full, both over moveTime. SetInicalState snaps the
 * visuals without animating and without firing the callback. SwitchState flips the state, animates
 * from wherever the knob currently sits, then reports the new state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RadioButton : MonoBehaviour
{
    public enum State { ON, OFF}

    [SerializeField] Vector2 onPosition;
    [SerializeField] Vector2 offPosition;
    [SerializeField] TweenPos tween;
    [SerializeField] Image fill;
    float moveTime = 0.4f;

    State currentState;
    public Action<State> stateChangeCallback;

    /// <summary>
    /// Holds the running fill animation so that a quick second switch can stop it.
    /// </summary>
    Coroutine scaleCorotuine;

    public void SetInicalState(State inicState)
    {
        currentState = inicState;
        if (currentState == State.ON)
        {
            tween.rectTransform.anchoredPosition = onPosition;
            fill.transform.localScale = Vector2.one;
        }
        else
        {
            tween.rectTransform.anchoredPosition = offPosition;
            fill.transform.localScale = Vector2.zero;
        }
    }

    public void SwitchState()
    {
        // Stopping the old coroutine keeps two scale animations from fighting. The new one starts
        // from the fill's current scale, so a reversal mid-way continues smoothly.
        if(scaleCorotuine != null)
        {
            StopCoroutine(scaleCorotuine);
        }

        tween.time = moveTime;
        // Starting from the current position instead of an endpoint lets a switch interrupt a
        // slide that is still running.
        tween.from = tween.rectTransform.anchoredPosition;

        if (currentState == State.ON)
        {
            currentState = State.OFF;
            scaleCorotuine = StartCoroutine(ScaleFill(Vector2.zero));
            tween.to = offPosition;
            tween.Play(null);
        }
        else
        {
            currentState = State.ON;
            scaleCorotuine = StartCoroutine(ScaleFill(Vector2.one));
            tween.to = onPosition;
            tween.Play(null);
        }

        if (stateChangeCallback != null)
        {
            Debug.Log("REPORT STATE " + currentState.ToString());
            stateChangeCallback(currentState);
        }
    }

    IEnumerator ScaleFill(Vector2 newScale)
    {
        float startTime = Time.time;
        float t = 0;
        Vector2 startScale = fill.transform.localScale;
        while(t < 1)
        {
            fill.transform.localScale = Vector2.Lerp(startScale,newScale,t);
            yield return null;
            // Progress comes from elapsed time: 0.2 s into a 0.4 s move gives t = 0.5. After the
            // loop, the scale is snapped to the exact target.
            t = (Time.time - startTime) / moveTime;
        }
        fill.transform.localScale = newScale;
    }
}
