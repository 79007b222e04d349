using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The track's waypoints, in the level's Play prefab like SpawnPointManager. They are named 1..n
/// along the track and the array keeps that order, so waypoint n sits at index n - 1.
/// </summary>
public class WayPointManager : MonoBehaviour
{
    public static WayPointManager instance;
    public Transform[] wayPointArray;

    void Awake()
    {
        instance = this;

        // Every descendant except the root, as in SpawnPointManager, sorted by number.
        List<Transform> points = new List<Transform>(GetComponentsInChildren<Transform>());
        points.Remove(transform);
        points.Sort((a, b) => int.Parse(a.name).CompareTo(int.Parse(b.name)));
        wayPointArray = points.ToArray();
    }

    /// <summary>
    /// The point nearest to position; null when there are none.
    /// </summary>
    public Transform GetClosestWP(Transform[] points, Vector3 position)
    {
        Transform closest = null;
        float closestDistance = float.MaxValue;
        foreach (Transform point in points)
        {
            float distance = Vector3.Distance(point.position, position);
            if (distance < closestDistance)
            {
                closest = point;
                closestDistance = distance;
            }
        }
        return closest;
    }
}
