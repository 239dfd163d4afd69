/*
 * Values declared in the order Four, Eight, Six, so Six is 2 and Eight is 1.
 */
namespace Pathfinding
{
	public enum NumNeighbours
	{
		Four,
		Eight,
		Six
	}
}
