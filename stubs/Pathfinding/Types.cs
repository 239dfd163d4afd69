// Stand-in for the A* Pathfinding Project's types that the game's path-finding interfaces name (GraphNode, NavGraph, Progress, Int3, GraphHitInfo, GraphUpdateObject, JsonFx).
using UnityEngine;

namespace Pathfinding
{
	public class GraphNode
	{
	}

	public class NavGraph
	{
	}

	public struct Progress
	{
	}

	public struct Int3
	{
	}

	public struct GraphHitInfo
	{
	}

	public class GraphUpdateObject
	{
		public Bounds bounds;

		public GraphUpdateObject(Bounds b)
		{
			bounds = b;
		}
	}
}

namespace Pathfinding.Serialization.JsonFx
{
	class JsonFxNamespace
	{
	}
}
