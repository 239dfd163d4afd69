/*
 * Graph update contract. UpdateArea and UpdateAreaInit take a GraphUpdateObject, and
 * CanUpdateAsync returns a GraphUpdateThreading mode for that object.
 */
namespace Pathfinding
{
	public interface IUpdatableGraph
	{
		void UpdateArea(GraphUpdateObject o);

		void UpdateAreaInit(GraphUpdateObject o);

		GraphUpdateThreading CanUpdateAsync(GraphUpdateObject o);
	}
}
