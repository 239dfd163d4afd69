/*
 * Pool contract with a single parameterless method, OnEnterPool.
 */
namespace Pathfinding.Util
{
	public interface IAstarPooledObject
	{
		void OnEnterPool();
	}
}
