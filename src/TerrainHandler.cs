/*
 * Finds the terrain segment over a given x across a list of edge colliders. It returns that
 * segment's two end points in world x and y with the caller's z, or null when nothing covers that
 * x. Each search first scans every collider's own segments in list order, then the gaps between
 * neighbouring colliders. The Right and Left variants differ only at a shared vertex.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainHandler : MonoBehaviour {
    /// <summary>
    /// Order matters: the first match wins, and the gap search pairs only neighbours in this list.
    /// </summary>
    [SerializeField] private List<EdgeCollider2D> terrains;

    public Vector3[] GetNearestPointsToRight(Vector3 position) {
        for (int t = 0; t < terrains.Count; t++) {
            EdgeCollider2D eCollider = terrains[t];
            for (int i = 0; i < eCollider.points.Length - 1; i++) {
                // World x is the local point plus the collider object's position; a segment
                // matches when its left end is at or before position.x and its right end is after
                // it, so only segments whose points run in increasing x can match.
                if (eCollider.points[i].x + eCollider.gameObject.transform.position.x <= position.x) {
                    if (eCollider.points[i + 1].x + eCollider.gameObject.transform.position.x > position.x) {
                        Vector3 lp = new Vector3(eCollider.points[i].x + eCollider.gameObject.transform.position.x, eCollider.points[i].y + eCollider.gameObject.transform.position.y, position.z);
                        Vector3 rp = new Vector3(eCollider.points[i + 1].x + eCollider.gameObject.transform.position.x, eCollider.points[i + 1].y + eCollider.gameObject.transform.position.y, position.z);
                        return new Vector3[] { lp, rp };
                    }
                }
            }
        }
        // Bridges the gap from the last point of collider i to the first point of collider i+1.
        for (int i = 0; i < terrains.Count - 1; i++) {
            EdgeCollider2D left = terrains[i];
            EdgeCollider2D right = terrains[i + 1];
            float xLeft = left.points[left.points.Length - 1].x + left.transform.position.x;
            float xRight = right.points[0].x + right.transform.position.x;
            if (xLeft <= position.x && xRight > position.x) {
                float yLeft = left.points[left.points.Length - 1].y + left.transform.position.y;
                float yRight = right.points[0].y + right.transform.position.y;
                return new Vector3[] { new Vector3(xLeft, yLeft, position.z), new Vector3(xRight, yRight, position.z) };

            }
        }
        return null;

    }
    public Vector3[] GetNearestPointsToLeft(Vector3 position) {
        for (int t = 0; t < terrains.Count; t++) {
            EdgeCollider2D eCollider = terrains[t];
            for (int i = 0; i < eCollider.points.Length - 1; i++) {
                // Here the left end must be strictly before position.x and the right end may equal
                // it: with vertices at x 0, 2 and 4 and position.x 2, this returns the segment
                // from 0 to 2, while GetNearestPointsToRight returns the segment from 2 to 4.
                if (eCollider.points[i].x + eCollider.gameObject.transform.position.x < position.x) {
                    if (eCollider.points[i + 1].x + eCollider.gameObject.transform.position.x >= position.x) {
                        Vector3 lp = new Vector3(eCollider.points[i].x + eCollider.gameObject.transform.position.x, eCollider.points[i].y + eCollider.gameObject.transform.position.y, position.z);
                        Vector3 rp = new Vector3(eCollider.points[i + 1].x + eCollider.gameObject.transform.position.x, eCollider.points[i + 1].y + eCollider.gameObject.transform.position.y, position.z);
                        return new Vector3[] { lp, rp };
                    }
                }
            }
        }
        for (int i = 0; i < terrains.Count - 1; i++) {
            EdgeCollider2D left = terrains[i];
            EdgeCollider2D right = terrains[i + 1];
            float xLeft = left.points[left.points.Length - 1].x + left.transform.position.x;
            float xRight = right.points[0].x + right.transform.position.x;
            if (xLeft < position.x && xRight >= position.x) {
                float yLeft = left.points[left.points.Length - 1].y + left.transform.position.y;
                float yRight = right.points[0].y + right.transform.position.y;
                return new Vector3[] { new Vector3(xLeft, yLeft, position.z), new Vector3(xRight, yRight, position.z) };
            }
        }
        return null;
    }
}
