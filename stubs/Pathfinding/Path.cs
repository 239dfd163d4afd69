// Stand-in for the A* Pathfinding Project's Path: the answer a Seeker gives its callback.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public bool error;
		public string errorLog = string.Empty;
		public List<Vector3> vectorPath = new List<Vector3>();
	}
}
