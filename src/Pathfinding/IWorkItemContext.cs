/*
 * Contract with two parameterless methods, QueueFloodFill and EnsureValidFloodFill.
 */
namespace Pathfinding
{
	public interface IWorkItemContext
	{
		void QueueFloodFill();

		void EnsureValidFloodFill();
	}
}
