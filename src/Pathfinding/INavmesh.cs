/*
 * Navmesh contract with one member, GetNodes, which takes a GraphNodeDelegateCancelable callback.
 */
namespace Pathfinding
{
	public interface INavmesh
	{
		void GetNodes(GraphNodeDelegateCancelable del);
	}
}
