/*
 * Vertical touch list that stacks elements top-down in content. It drags content along y, flings
 * it with a velocity taken from recent touches, and pulls it back to the top or bottom when it
 * ends out of range. It reads no input itself. HandleTouch must be fed every phase of a touch,
 * starting with Began, which allocates the touch buffer and records the drag origin. Each new
 * touch or motion stops the motion running in snapCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VerticalScroll : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;

    [SerializeField]
    private RectTransform content;

    private List<ScrollListElement> elements;

    private Vector2 initialPosition;
    private Vector2 dragStartPos;

    private bool scrolled;

    private Coroutine snapCoroutine;

    private readonly int numberOfAverageTOuches = 10;
    private Touch[] touches;
    private int touchIndex;

    private float threshold;

    private Vector3 previousMousePosition = new Vector3();

    private int currentIndex;

    public void SetElements(List<ScrollListElement> elements)
    {
        this.elements = elements;

        // Content width follows the viewport, and height is rebuilt from zero.
        content.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 0f);

        for (int i = 0; i < elements.Count; i++)
        {
            ScrollListElement element = elements[i];
            element.transform.SetParent(content, false);
            element.transform.localPosition = Vector3.zero;
            element.transform.localScale = Vector3.one;
            // Each element goes at minus the running height. Example: heights 120 and 80 give y 0
            // and -120 and a content height of 200.
            element.SetPosition(new Vector2(0f, -content.sizeDelta.y));

            content.sizeDelta += new Vector2(0f, element.GetSize().y);

        }

    }

    public void AddElements(ScrollListElement element)
    {
        // The first call creates the list and resets the content height, so later calls stack
        // below existing elements.
        if (elements == null)
        {
            elements = new List<ScrollListElement>();
            content.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 0f);
        }

        elements.Add(element);


        element.transform.SetParent(content, false);
        element.transform.localPosition = Vector3.zero;
        element.transform.localScale = Vector3.one;
        element.SetPosition(new Vector2(0f, -content.sizeDelta.y));

        content.sizeDelta += new Vector2(0f, element.GetSize().y);

    }

    public void HandleTouch(Touch touch)
    {
        // Unlike the horizontal swipe, there is no button check or scroll block here.
        switch (touch.phase)
        {
            case TouchPhase.Began:
                initialPosition = touch.position;

                dragStartPos = content.anchoredPosition;

                scrolled = false;

                if (snapCoroutine != null)
                    StopCoroutine(snapCoroutine);

                // Began must come first, because ClearTouches creates the buffer that RecordTouch
                // writes into.
                ClearTouches();
                break;

            case TouchPhase.Stationary:
            case TouchPhase.Moved:

                // threshold is never assigned in this class, so it stays 0 and any movement from
                // the start point marks a drag.
                if ((touch.position - initialPosition).magnitude > threshold)
                {
                    scrolled = true;
                }

                if (scrolled)
                {

                    // Finger travel in canvas units moves content along y only, and x is set to 0.
                    content.anchoredPosition = (dragStartPos + ((touch.position - initialPosition) / CanvasScalerScript.scaleFactor)).y * Vector2.up;
                }

                RecordTouch(touch);

                break;

            case TouchPhase.Ended:
                Vector2 velocity = GetTouchesVelocity() / CanvasScalerScript.scaleFactor;

                // Releases faster than 300 units/s fling; slower ones only correct overscroll.
                if (Mathf.Abs(velocity.y) > 300f)
                {
                    SwipeWithVelocity(velocity);
                }
                else
                {
                    FixRegularOverscroll();
                }
                break;

            // A cancelled touch leaves content where it is.
            case TouchPhase.Canceled:
                Debug.Log("CANCELED");

                break;
        }
    }

    IEnumerator _scrollWithVelocity(float cameraVelocity, float moveTime, Action finished = null)
    {
        float startTime = Time.time;
        float curCamVelocity = cameraVelocity;
        for (float timePerc; (timePerc = (Time.time - startTime) / moveTime) <= 1f; )
        {
#pragma warning disable 0618
            float movePerc = AnimationCurve.Linear(0, 0, 1, 1).Evaluate(timePerc);
#pragma warning restore 0618
            // Speed decays linearly from the release velocity to 0 over moveTime.
            curCamVelocity = cameraVelocity * (1 - movePerc);
            float translation = curCamVelocity * Time.deltaTime;
            content.anchoredPosition += translation * Vector2.up;

            // Stops early once content is pushed down more than a viewport height or up beyond its
            // own height.
            if (content.anchoredPosition.y < -rectTransform.sizeDelta.y || content.anchoredPosition.y > content.sizeDelta.y)
            {
                break;
            }
            yield return new WaitForEndOfFrame();

        }

        if (finished != null)
            finished();
    }

    private int CalculateNearestToStart()
    {
        int nearest = 0;

        float distance = _caluclateElementDistance(0);

        for (int i = 1; i < elements.Count; i++)
        {
            if (Mathf.Abs(_caluclateElementDistance(i)) < Mathf.Abs(distance))
            {
                distance = _caluclateElementDistance(i);
                nearest = i;
            }
        }

        return nearest;
    }

    private float _caluclateElementDistance(int index)
    {
        return content.anchoredPosition.y + elements[index].GetPosition().y;
    }

    private void SnapToFirst()
    {
        if (snapCoroutine != null)
            StopCoroutine(snapCoroutine);

        snapCoroutine = StartCoroutine(_snapToELement(0));
    }

    private void SnapToLast()
    {
        if (snapCoroutine != null)
            StopCoroutine(snapCoroutine);

        // Offset puts the viewport's bottom edge on the content's bottom edge; element 0 sits at y
        // 0, so the target is exactly that offset. Content shorter than the viewport stays at the
        // top.
        float offset = Mathf.Max(0f, content.sizeDelta.y - rectTransform.sizeDelta.y);

        snapCoroutine = StartCoroutine(_snapToELement(0, 0.7f, null, offset));
    }

    public IEnumerator _snapToELement(int index, float animationTime = 0.7f, Action callback = null, float offset = 0f)
    {
        Debug.Log("_snapToELement index " + index);

        // Indices past the end are clamped to the last element.
        if (index > elements.Count - 1)
        {
            index = elements.Count - 1;
        }

        // The target aligns the element where element 0 rests, plus offset. Example: an element at
        // y -120 gives a target of 120.
        Vector2 newPos = new Vector2(0f, -elements[index].GetPosition().y + offset);

        Vector2 startPos = content.anchoredPosition;

        float startTime = Time.time;

        float timePerc = 0;
        // Lerps by the elapsed fraction. The last fraction exceeds 1, so the exact target is set
        // after the loop.
        while (timePerc <= 1)
        {
            content.anchoredPosition = Vector2.Lerp(startPos, newPos, timePerc);

            yield return null;

            timePerc = (Time.time - startTime) / animationTime;
        }
        content.anchoredPosition = newPos;

        if (callback != null)
            callback();
    }

    private void SwipeWithVelocity(Vector2 velocity)
    {
        if (snapCoroutine != null)
            StopCoroutine(snapCoroutine);

        // A 1 s fling, after which FixRegularOverscroll pulls content back to the nearer end if it
        // left the range.
        snapCoroutine = StartCoroutine(_scrollWithVelocity(velocity.y, 1f, FixRegularOverscroll));
    }

    private void FixRegularOverscroll()
    {
        float scrolY = content.anchoredPosition.y;
        Debug.LogWarning("scrolY = " + scrolY);
        // Negative y means content was pulled down below the top. y above content height minus
        // viewport height means the content's bottom rose above the viewport's bottom. Between the
        // two, content stays put.
        if (scrolY < 0)
        {
            SnapToFirst();
        }
        else if (scrolY > (content.sizeDelta.y - rectTransform.sizeDelta.y))
        {
            SnapToLast();
        }
    }

    private Vector2 GetTouchesVelocity()
    {
        Vector2 velocity = new Vector2();
        float totalTime = 0f;

        // Empty slots have zero deltas, so they add nothing; a zero total time returns zero
        // velocity.
        foreach (Touch touch in touches)
        {
            velocity += touch.deltaPosition;
            totalTime += touch.deltaTime;
        }

        if (totalTime == 0f)
            return new Vector2();

        return velocity / totalTime;
    }

    private void RecordTouch(Touch touch)
    {

        // Once the index wraps, the oldest entry is overwritten.
        touches[touchIndex++] = touch;

        if (touchIndex == touches.Length)
            touchIndex = 0;
    }

    private void ClearTouches()
    {
        touches = new Touch[numberOfAverageTOuches];
        touchIndex = 0;
    }
}
