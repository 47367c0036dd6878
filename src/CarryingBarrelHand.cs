/*
 * Makes an arm that shortens and lengthens by moving its bottom piece between two local positions
 * while resizing the base sprite to match. FixedUpdate collapses the arm when zucko comes within 3
 * units and expands it again when zucko moves farther away. Collapse and Expand move the collider
 * offset at once and animate the sprite in a coroutine, stopping any move already running. Toggle
 * flips between the two.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarryingBarrelHand : MonoBehaviour
{

    [SerializeField]
    BoxCollider2D boxCollider2;

    [SerializeField]
    SpriteRenderer baseSR;

    [SerializeField]
    GameObject bottom;

    [SerializeField]
    Transform rootPosition;
    [SerializeField]
    Transform topPosition;
    [SerializeField]
    Transform bottomPosition;

    [SerializeField]
    Transform zuckoTransform;

    /// <summary>
    /// The evasing flag is set only by the proximity collapse. After a Collapse called from
    /// outside, expanded and evasing are both false, so FixedUpdate leaves the arm alone until
    /// Expand or Toggle.
    /// </summary>
    bool expanded;

    bool evasing;

    Vector2 collapsedSize;
    Vector2 expandedSize;

    Vector2 colliderOffsetExpanded;
    Vector2 colliderOffsetCollapsed;

    Coroutine coroutine;

    AnimationCurve smoothAnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    void Start()
    {
        expanded = true;
        evasing = false;
        // Collapsed height is the full height divided by the ratio of the bottom and top offsets
        // from the root. For example, with root y 0, top -1, bottom -2 and height 4, the ratio is
        // 2 and the collapsed height is 2.
        float ratio = (bottomPosition.localPosition.y - rootPosition.localPosition.y) / (topPosition.localPosition.y - rootPosition.localPosition.y);
        collapsedSize = new Vector2(baseSR.size.x, baseSR.size.y / ratio);
        expandedSize = baseSR.size;

        colliderOffsetExpanded = boxCollider2.offset;
        // The collapsed offset is shifted up by the world y gap between the top and bottom
        // markers.
        colliderOffsetCollapsed = boxCollider2.offset + (topPosition.position.y - bottomPosition.position.y) * Vector2.up;
    }

    private void FixedUpdate()
    {
        if (expanded || evasing)
        {
            if (evasing)
            {
                // The same 3-unit threshold serves both ways and measures the full 3D distance,
                // not only x.
                if ((zuckoTransform.position - transform.position).magnitude > 3)
                {
                    Expand();
                    evasing = false;
                }
            }
            else
            {
                if ((zuckoTransform.position - transform.position).magnitude < 3)
                {
                    Collapse();
                    evasing = true;
                }
            }

        }
    }

    public void Collapse(float time = 0.2f)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(moveSmooth(topPosition.localPosition, collapsedSize, time));
        // The collider jumps to its final offset while the sprite is still animating.
        boxCollider2.offset = colliderOffsetCollapsed;
        expanded = false;
    }

    public void Expand(float time = 0.4f)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(moveSmooth(bottomPosition.localPosition, expandedSize, time));
        boxCollider2.offset = colliderOffsetExpanded;
        expanded = true;
    }

    internal void Toggle()
    {
        if (expanded)
        {
            Collapse();
        }
        else
        {
            Expand();
        }
    }

    internal IEnumerator moveSmooth(Vector3 newPosition, Vector2 newSize, float moveTime)
    {
        float startTime = Time.time;

        Vector3 startPosition = bottom.transform.localPosition;

        // With delta = start - target, the expression start - delta * p goes from start at p 0 to
        // target at p 1.
        Vector3 deltaPosition = startPosition - newPosition;

        Vector2 startSize = baseSR.size;

        Vector2 delatSize = newSize - startSize;

        while (true)
        {
            float timePerc = (Time.time - startTime) / moveTime;

            if (timePerc > 1) break; //finished

            float movePerc = smoothAnimationCurve.Evaluate(timePerc);

            bottom.transform.localPosition = startPosition - deltaPosition * movePerc;

            baseSR.size = startSize + delatSize * movePerc;

            yield return null;
        }

        // The loop ends after moveTime, so both values are snapped to their exact targets.
        bottom.transform.localPosition = newPosition;
        baseSR.size = newSize;
    }
}
