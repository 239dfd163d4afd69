/*
 * Three directions, Up, Down and Both, numbered 0 to 2.
 */
namespace Pathfinding
{
	public enum RayDirection
	{
		Up,
		Down,
		Both
	}
}
