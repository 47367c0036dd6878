/*
 * Collects each child's box collider and walking-zone settings, then answers point queries:
 * whether two points share a zone, and which vertical camera ratio applies at a point.
 */
using System.Collections.Generic;
using UnityEngine;

public class WalkingZones : MonoBehaviour
{
    List<BoxCollider2D> walkingZonesColliders;
    List<WalkingZone> walkingZones;

    /// <summary>
    /// Both lists are filled in child order, so index i refers to the same child in each list; a
    /// child missing a component adds null at its index.
    /// </summary>
    private void Awake()
    {
        walkingZonesColliders = new List<BoxCollider2D>();
        walkingZones = new List<WalkingZone>();
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            walkingZonesColliders.Add(gameObject.transform.GetChild(i).GetComponent<BoxCollider2D>());
            walkingZones.Add(gameObject.transform.GetChild(i).GetComponent<WalkingZone>());
        }
    }

    public bool AreInSameZone(Vector2 zuckoPosition, Vector2 ballPosition)
    {
        // The first collider that contains the first point decides the answer: if the second point
        // lies outside it, the result is false even when a later overlapping collider holds both
        // points.
        foreach (BoxCollider2D zone in walkingZonesColliders)
        {
            if (zone.OverlapPoint(zuckoPosition))
            {
                if (zone.OverlapPoint(ballPosition))
                {
                    return true;
                }
                else
                {
                    break;
                }
            }
        }
        return false;
    }

    public float VerticalCameraPositionRatio(Vector2 ballPosition)
    {
        // Uses the first collider that contains the point; a point in no zone, or a zone whose
        // child has no WalkingZone, gets the default ratio.
        for (int i = 0; i < walkingZonesColliders.Count; i++)
        {
            if (walkingZonesColliders[i].OverlapPoint(ballPosition))
            {
                return walkingZones[i] != null ? walkingZones[i].GetVerticalCameraRatio() : WalkingZone.DEFAULT_VERTICAL_CAMERA_RATIO;
            }
        }
        return WalkingZone.DEFAULT_VERTICAL_CAMERA_RATIO;
    }
}
