// Stand-in for the NavMesh2D path-finding asset (not its code): no navigation mesh, so the
// smoothed path is the straight one, a list holding the goal.
using System.Collections.Generic;
using UnityEngine;

public static class NavMesh2D
{
    public static List<Vector2> GetSmoothedPath(Vector2 from, Vector2 to) { return new List<Vector2> { to }; }
}
