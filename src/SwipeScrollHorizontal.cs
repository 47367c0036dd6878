/*
 * Horizontal swipe carousel. Elements sit side by side in content, and touches from the first
 * finger, or ones passed to HandleTouch, drag content along x. On release a short tap goes to the
 * element under the finger. Otherwise IsFullscreenAndSnap picks either snapping an element to the
 * viewport centre or a free fling that decays and is pulled back when it overshoots. Every
 * animated move runs in snapCoroutine, which is stopped before the next one starts. Elements must
 * be added before touches arrive, since most methods index the element list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class SwipeScrollHorizontal : MonoBehaviour
{
    [SerializeField]
    protected RectTransform rectTransform;

    [SerializeField]
    protected RectTransform content;

    private List<ScrollListElement> elements;

    private Coroutine snapCoroutine;

    private Vector2 dragStartPos;

    private bool scrollBlocked = false;
    public void SetElements(List<ScrollListElement> elements)
    {
        this.elements = elements;

        // Width is rebuilt from zero and height follows the viewport. Example: widths 300 and 200
        // pass x 150 and 400 to SetPosition and leave a content width of 500.
        content.sizeDelta = new Vector2(0f, rectTransform.sizeDelta.y);

        for (int i = 0; i < elements.Count; i++)
        {
            ScrollListElement element = elements[i];
            element.transform.SetParent(content, false);
            element.transform.localPosition = Vector3.zero;
            element.transform.localScale = Vector3.one;
            element.SetPosition(new Vector2(content.sizeDelta.x + (element.GetSize().x / 2), 0f));

            content.sizeDelta += new Vector2(element.GetSize().x, 0f);

        }

    }

    public void AddElements(ScrollListElement element)
    {
        // The first call creates the list and resets the content width, so later calls append to
        // the right of earlier elements.
        if (elements == null)
        {
            elements = new List<ScrollListElement>();
            content.sizeDelta = new Vector2(0f, rectTransform.sizeDelta.y);
        }

        elements.Add(element);


        element.transform.SetParent(content, false);
        element.transform.localPosition = Vector3.zero;
        element.transform.localScale = Vector3.one;
        element.SetPosition(new Vector2(content.sizeDelta.x + (element.GetSize().x / 2), 0f));

        content.sizeDelta += new Vector2(element.GetSize().x, 0f);

    }

    /// <summary>
    /// Returns the element whose x, shifted by the content offset, is closest to the viewport's
    /// horizontal centre. Ties keep the lower index, and at least one element is needed.
    /// </summary>
    public int CalculateNearestToMiddle()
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

    /// <summary>
    /// Ends the block set by SnapToElement with blockScroll true; until then HandleTouch drops
    /// touches.
    /// </summary>
    public void unlockScroll()
    {
        scrollBlocked = false;
    }

    public void SnapToNearest()
    {
        if (snapCoroutine != null)
            StopCoroutine(snapCoroutine);

        currentIndex = CalculateNearestToMiddle();

        snapCoroutine = StartCoroutine(_snapToELement(currentIndex));
    }

    /// <summary>
    /// Moves over 0.8 s instead of the 0.7 s used by SnapToNearest and runs callback on arrival.
    /// The index is not clamped here.
    /// </summary>
    public void SnapToElement(int index, Action callback = null, bool blockScroll = false)
    {

        Debug.Log("SNAP TO ELEMENT");
        Debug.Log(" SCROLL LOCK " + blockScroll + " name" + gameObject.name);

        scrollBlocked = blockScroll;
        if (snapCoroutine != null)
            StopCoroutine(snapCoroutine);

        currentIndex = index;

        snapCoroutine = StartCoroutine(_snapToELement(index, 0.8f, callback));
    }

    public void SnapToElementInstant(int index)
    {
        // Only indices past the end are clamped, to the last element.
        if (index >= elements.Count)
        {
            index = elements.Count - 1;
        }

        currentIndex = index;

        content.anchoredPosition = new Vector2((rectTransform.sizeDelta.x / 2f) - elements[index].GetPosition().x, 0f);
    }

    public IEnumerator _snapToELement(int index, float animationTime = 0.7f, Action callback = null)
    {

        // The target centres the element. Example: with a 1080-wide viewport and element x 1230,
        // content goes to -690, where _caluclateElementDistance is zero.
        Vector2 newPos = new Vector2(rectTransform.sizeDelta.x / 2f - elements[index].GetPosition().x, 0f);

        Vector2 startPos = content.anchoredPosition;

        float startTime = Time.time;

        float timePerc = 0;
        // Lerps by the elapsed fraction of animationTime. The last fraction exceeds 1, so the
        // position is set exactly after the loop, before the callback.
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

    private float _caluclateElementDistance(int index)
    {
        return (rectTransform.sizeDelta.x / 2) - (content.anchoredPosition.x + elements[index].GetPosition().x);
    }

    /// <summary>
    /// True makes releases snap to an element; false gives free scrolling with overscroll
    /// correction.
    /// </summary>
    protected abstract bool IsFullscreenAndSnap();

    private readonly int numberOfAverageTOuches = 10;

    private Touch[] touches = new Touch[10];
    private float[] deltaMagnitudes = new float[10];
    private float[] deltaMagnitudeTimes = new float[10];

    private Vector2 initialPosition;
    private int touchIndex;
    private int currentIndex;

    private float threshold;

    private bool scrolled;
    private bool ignoreCurrentTouch;

    protected RectTransform[] buttonRects = null;

    private Vector3 previousMousePosition = new Vector3();

    void Awake()
    {
        // Drag threshold of 0.15 inch in pixels. Screen.dpi is 0 when unknown, and then any
        // movement counts as a drag.
        threshold = Screen.dpi * 0.15f;
    }

    void OnEnable()
    {
        // Clears a skip left by a touch that was still down when the object was disabled.
        ignoreCurrentTouch = false;
    }

    protected void Update()
    {
        if (Input.touchCount > 0)
        {
            HandleTouch(Input.GetTouch(0));
        }
    }

    public void HandleTouch(Touch touch)
    {
        // While a touch is being skipped, only Ended and Began get through. Ended clears the skip,
        // and Began is a new touch to judge.
        if (ignoreCurrentTouch)
        {
            if (touch.phase == TouchPhase.Ended)
            {
                ignoreCurrentTouch = false;
                return;
            }
            else if (touch.phase != TouchPhase.Began)
            {
                return;
            }
        }

        if (scrollBlocked)
        {
            return;
        }

        switch (touch.phase)
        {
            case TouchPhase.Began:
                // A touch that starts on a button is skipped until it ends, so pressing the button
                // does not scroll.
                if (isOverButton(touch.position))
                {
                    ignoreCurrentTouch = true;
                    break;
                }
                else
                {
                    ignoreCurrentTouch = false;
                }

                initialPosition = touch.position;

                dragStartPos = content.anchoredPosition;

                scrolled = false;

                if (snapCoroutine != null)
                    StopCoroutine(snapCoroutine);

                ClearTouches();
                break;

            case TouchPhase.Stationary:
            case TouchPhase.Moved:

                // Once past threshold, scrolled stays true until the next Began.
                if ((touch.position - initialPosition).magnitude > threshold)
                {
                    scrolled = true;
                }

                if (scrolled)
                {
                    // Finger travel is divided by the canvas scale to get canvas units, and y is
                    // forced to 0. Example: at scale 2, a finger moved 200 px left puts content
                    // 100 units left of its start.
                    content.anchoredPosition = (dragStartPos + ((touch.position - initialPosition) / CanvasScalerScript.scaleFactor)).x * Vector2.right;
                }

                RecordTouch(touch);

                break;

            case TouchPhase.Ended:
                // Velocity averaged over the recorded touches, in canvas units per second.
                Vector2 velocity = GetTouchesVelocity() / CanvasScalerScript.scaleFactor;

                if (!scrolled)
                {
                    //if we havent scrolled, we either pressed the area or the buttons
                    if ((touch.position - initialPosition).magnitude < threshold)
                    {
                        // A tap first settles the position and is then handed to the element under
                        // the finger.
                        if (IsFullscreenAndSnap())
                        {
                            SnapToNearest();
                        }
                        else
                        {
                            FixRegularOverscroll();
                        }
                        onClicked(touch.position);
                        break;
                    }
                }

                //ok, we scrolled - we finish with a velocity
                if (IsFullscreenAndSnap())
                {
                    // Releases under 1000 units/s snap to the nearest element; faster ones move a
                    // page in the swipe direction.
                    if (Mathf.Abs(velocity.x) < 1000)
                    {
                        SnapToNearest();
                    }
                    else
                    {
                        SnapWithVelocity(velocity);
                    }
                }
                else
                {
                    // In free mode only releases above 575 units/s fling; slower ones just correct
                    // overscroll.
                    if (Mathf.Abs(velocity.x) > 575)
                    {
                        SwipeWithVelocity(velocity);
                    }
                    else
                    {
                        FixRegularOverscroll();
                    }
                }

                break;

            // A cancelled touch leaves content where the drag left it, with no snap.
            case TouchPhase.Canceled:
                Debug.Log("CANCELED");

                break;
        }
    }

    private bool isOverButton(Vector2 position)
    {
        if (buttonRects == null)
        {
            return false;
        }

        bool result = false;

        for (int i = 0; i < buttonRects.Length; i++)
        {
            result = result || RectTransformUtility.RectangleContainsScreenPoint(buttonRects[i], position);
        }

        return result;
    }

    private void onClicked(Vector2 position)
    {
        Debug.LogWarning("Clicked! " + position);
        // Only the first element reporting the point inside its button receives Clicked.
        ScrollListElement clickedElement = elements.Find((ScrollListElement p) => { return p.IsInButton(position); });
        if (clickedElement != null)
        {
            clickedElement.Clicked();
        }
    }

    private void SnapWithVelocity(Vector2 velocity)
    {
        float destinationOffset = 0f;
        // currentOffset is how far content has moved left. Integer division by the viewport width
        // gives the page index, clamped at 0. Example: width 1080 and x -1500 give offset 1500 and
        // page 1.
        float currentOffset = -content.anchoredPosition.x;
        int currentElementIndex = (int)currentOffset / (int)rectTransform.sizeDelta.x;
        if (currentElementIndex < 0)
        {
            currentElementIndex = 0;
        }

        // Positive velocity heads back to the current page's start (1500 - 1080 = 420 units).
        // Otherwise it heads to the next page's start (|1500 - 2160| = 660).
        if (velocity.x > 0f)
        {
            destinationOffset = currentOffset - (currentElementIndex * rectTransform.sizeDelta.x);

        }
        else
        {
            destinationOffset = currentOffset - ((currentElementIndex + 1) * rectTransform.sizeDelta.x);
        }

        float vel = velocity.x;

        // Speed is raised to at least 4000 units/s, keeping its sign.
        if (vel > 0f && vel < 4000f)
            vel = 4000f;
        else if (vel < 0f && vel > -4000f)
            vel = -4000f;

        if (snapCoroutine != null)
            StopCoroutine(snapCoroutine);

        snapCoroutine = StartCoroutine(_scrollWithVelocity(vel, 1f, Mathf.Abs(destinationOffset), delegate
        {
            float scrolX = content.anchoredPosition.x;
            Debug.LogWarning("scrolX = " + scrolX);
            // If the move ended past the last page or right of the start, content snaps to the
            // nearest element.
            if (scrolX < -elements[elements.Count - 1].GetPosition().x + rectTransform.sizeDelta.x || scrolX > 0)
            {
                SnapToNearest();
            }

        }));
    }

    IEnumerator _scrollWithVelocity(float cameraVelocity, float moveTime, float s, Action finished = null)
    {
        float a = (cameraVelocity) / moveTime;

        float traveledS = 0f;

        float curCamVelocity = cameraVelocity;

        while (traveledS < s)
        {
            float tripPercentage = traveledS / s;
#pragma warning disable 0618
            float movePerc = AnimationCurve.Linear(0, 0, 1, 1).Evaluate(tripPercentage);
#pragma warning restore 0618
            // Speed starts at the full velocity, since Min caps 1.1 at 1. It falls linearly to 10%
            // of that by the end of s, so the trip completes unless a bound stops it.
            curCamVelocity = cameraVelocity * Mathf.Min((1 - movePerc) + 0.1f, 1f);
            float translation = curCamVelocity * Time.deltaTime;
            traveledS += Mathf.Abs(translation);
            content.anchoredPosition += translation * Vector2.right;

            if (traveledS > s)
            {
                // A step past s is trimmed back along the travel direction, so exactly s is
                // covered.
                content.anchoredPosition -= (traveledS - s) * Mathf.Sign(cameraVelocity) * Vector2.right;
            }
            Debug.LogWarning(content.anchoredPosition.x);
            // Stops once content's origin passes the viewport centre to the right, or the last
            // element's centre passes it to the left.
            if (content.anchoredPosition.x > rectTransform.sizeDelta.x / 2 || content.anchoredPosition.x < -elements[elements.Count - 1].GetPosition().x + rectTransform.sizeDelta.x / 2)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        if (finished != null)
            finished();
    }

    private void SwipeWithVelocity(Vector2 velocity)
    {
        if (snapCoroutine != null)
            StopCoroutine(snapCoroutine);

        // Time-based fling lasting 1 s, followed by overscroll correction.
        snapCoroutine = StartCoroutine(_scrollWithVelocity(velocity.x, 1f, FixRegularOverscroll));
    }

    private void FixRegularOverscroll()
    {
        float scrolX = content.anchoredPosition.x;
        Debug.LogWarning("scrolX = " + scrolX);
        // Out of bounds means content's origin is right of the viewport centre or the last
        // element's centre is left of it. Within bounds nothing moves.
        if (scrolX < -elements[elements.Count - 1].GetPosition().x + rectTransform.sizeDelta.x / 2 || scrolX > rectTransform.sizeDelta.x / 2)
        {
            SnapToNearest();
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
            // Speed falls linearly from the release velocity to 0 over moveTime, covering about
            // half of velocity × moveTime. Example: 1200 units/s over 1 s moves roughly 600 units.
            curCamVelocity = cameraVelocity * (1 - movePerc);
            float translation = curCamVelocity * Time.deltaTime;
            content.anchoredPosition += translation * Vector2.right;

            // This plain fling is allowed a full viewport of overshoot past either end, at the
            // right end past the last element centred; FixRegularOverscroll then snaps it back.
            if (content.anchoredPosition.x > rectTransform.sizeDelta.x || content.anchoredPosition.x < -elements[elements.Count - 1].GetPosition().x - rectTransform.sizeDelta.x / 2)
            {
                break;
            }
            yield return new WaitForEndOfFrame();

        }

        if (finished != null)
            finished();
    }

    private Vector2 GetTouchesVelocity()
    {
        Vector2 velocity = new Vector2();
        float totalTime = 0f;

        foreach (Touch touch in touches)
        {
            // Unfilled slots are default touches with zero deltas, so a part-filled buffer still
            // averages correctly. Example: ten samples of -30 px over 0.016 s each give -300 /
            // 0.16 = -1875 px/s.
            velocity += touch.deltaPosition;
            totalTime += touch.deltaTime;
        }

        // With no recorded time the velocity is zero, which avoids dividing by zero.
        if (totalTime == 0f)
            return new Vector2();

        return velocity / totalTime;
    }

    private void RecordTouch(Touch touch)
    {

        // Once the index wraps, the oldest entry is overwritten, so the buffer keeps the latest
        // ten.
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
