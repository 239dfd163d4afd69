/*
 * Three shapes, Sphere, Capsule and Ray, numbered 0 to 2.
 */
namespace Pathfinding
{
	public enum ColliderType
	{
		Sphere,
		Capsule,
		Ray
	}
}
