// Stand-in for the WaypointsNavigation plug-in (NavigationManager, NavigationAgent, Waypoint). Outside code, not rebuilt.
// Waypoints are the manager's children; with no link data a path goes straight from start to end.
using System.Collections.Generic;
using UnityEngine;

namespace WaypointsNavigation
{
    public class Waypoint : MonoBehaviour
    {
    }

    public class NavigationManager : MonoBehaviour
    {
        public Waypoint GetRandomWaypoint()
        {
            var waypoints = GetComponentsInChildren<Waypoint>();
            return waypoints.Length == 0 ? null : waypoints[Random.Range(0, waypoints.Length)];
        }
    }

    public class NavigationAgent : MonoBehaviour
    {
        public List<Waypoint> GetPath(Waypoint start, Waypoint end)
        {
            return new List<Waypoint> { start, end };
        }
    }
}
