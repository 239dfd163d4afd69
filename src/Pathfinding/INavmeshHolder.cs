/*
 * Contract that gives Int3 vertices by index, a vertex array index, and x and z coordinates for a
 * tile index.
 */
using UnityEngine;

namespace Pathfinding
{
	public interface INavmeshHolder
	{
		Int3 GetVertex(int i);

		int GetVertexArrayIndex(int index);

		void GetTileCoordinates(int tileIndex, out int x, out int z);
	}
}
