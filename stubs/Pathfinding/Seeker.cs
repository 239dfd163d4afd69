// Stand-in for the A* Pathfinding Project's Seeker: asks AstarPath's grid for a path and hands it to the callback at once.
using UnityEngine;

namespace Pathfinding
{
	public class Seeker : MonoBehaviour
	{
		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null)
		{
			Path path;
			if (AstarPath.active) {
				path = AstarPath.active.FindPath(start, end);
			} else {
				path = new Path { error = true, errorLog = "No AstarPath object in the scene" };
			}
			if (callback != null)
				callback(path);
			return path;
		}
	}
}
