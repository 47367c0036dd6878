using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's flight grid. The children of `nodes` are the nodes, a node's id being its child
/// index; two nodes are linked when they are at most linkDistance apart. Doors disable the node in
/// their opening while they are closed.
/// </summary>
public class AdvanceFlyingGrid : MonoBehaviour
{
    [SerializeField] private Transform nodes;
    [SerializeField] private float linkDistance = 2f;

    private List<int> disabledNodes = new List<int>();

    public void DisableNode(int nodeID)
    {
        if (!disabledNodes.Contains(nodeID))
        {
            disabledNodes.Add(nodeID);
        }
    }

    /// <summary>
    /// Takes no id, so every disabled node is enabled again.
    /// </summary>
    public void EnableNode()
    {
        disabledNodes.Clear();
    }

    /// <summary>
    /// The enabled node nearest to the position and within linkDistance of it, or -1.
    /// </summary>
    public int NearestNode(Vector3 position)
    {
        int nearest = -1;
        float nearestDistance = linkDistance;
        for (int i = 0; i < nodes.childCount; i++)
        {
            float distance = (NodePosition(i) - position).magnitude;
            if (!disabledNodes.Contains(i) && distance <= nearestDistance)
            {
                nearest = i;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Positions of the shortest chain of linked, enabled nodes from the node nearest start to the
    /// node nearest target, or null when there is none.
    /// </summary>
    public List<Vector3> FindPath(Vector3 start, Vector3 target)
    {
        int from = NearestNode(start);
        int to = NearestNode(target);
        if (from < 0 || to < 0)
        {
            return null;
        }

        int count = nodes.childCount;
        float[] distances = new float[count];
        int[] previous = new int[count];
        bool[] visited = new bool[count];
        for (int i = 0; i < count; i++)
        {
            distances[i] = float.MaxValue;
            previous[i] = -1;
        }
        distances[from] = 0;

        // Dijkstra over the enabled nodes: the nearest unvisited reached node is taken each round.
        int current = from;
        while (current != to)
        {
            visited[current] = true;
            for (int i = 0; i < count; i++)
            {
                float link = (NodePosition(i) - NodePosition(current)).magnitude;
                if (!visited[i] && !disabledNodes.Contains(i) && link <= linkDistance && distances[current] + link < distances[i])
                {
                    distances[i] = distances[current] + link;
                    previous[i] = current;
                }
            }
            current = -1;
            for (int i = 0; i < count; i++)
            {
                if (!visited[i] && distances[i] < float.MaxValue && (current < 0 || distances[i] < distances[current]))
                {
                    current = i;
                }
            }
            if (current < 0)
            {
                return null;
            }
        }

        List<Vector3> path = new List<Vector3>();
        for (int i = to; i >= 0; i = previous[i])
        {
            path.Insert(0, NodePosition(i));
        }
        return path;
    }

    private Vector3 NodePosition(int nodeID)
    {
        return nodes.GetChild(nodeID).position;
    }
}
