using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies the player along the level's flight grid at a steady speed.
/// </summary>
public class FlyingController : MonoBehaviour
{
    [SerializeField] private float speed = 3f;

    private AdvanceFlyingGrid grid;

    void Start()
    {
        grid = FindObjectOfType<AdvanceFlyingGrid>();
    }

    /// <summary>
    /// True when the level has a flight grid with an enabled node within reach of the player.
    /// </summary>
    public bool HavePath()
    {
        return grid != null && grid.NearestNode(transform.position) >= 0;
    }

    /// <summary>
    /// onStart runs at take-off. The flight goes node to node along the grid's path, then to the
    /// target; when closed doors leave no path it goes straight there. onArrive runs at the target.
    /// </summary>
    public void FlyTo(Vector3 target, System.Action onStart, System.Action onArrive)
    {
        StopInFlight();
        List<Vector3> path = grid.FindPath(transform.position, target);
        if (path == null)
        {
            path = new List<Vector3>();
        }
        path.Add(target);
        StartCoroutine(Fly(path, onStart, onArrive));
    }

    IEnumerator Fly(List<Vector3> path, System.Action onStart, System.Action onArrive)
    {
        onStart();
        foreach (Vector3 point in path)
        {
            // Nodes are reached at the player's own depth.
            Vector3 goal = new Vector3(point.x, point.y, transform.position.z);
            while (transform.position != goal)
            {
                transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
                yield return null;
            }
        }
        onArrive();
    }

    /// <summary>
    /// Leaves the player hovering where it is; the landing callback is dropped.
    /// </summary>
    public void StopInFlight()
    {
        StopAllCoroutines();
    }

    public void ResetState()
    {
        StopInFlight();
    }
}
