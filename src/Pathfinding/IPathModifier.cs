/*
 * Path modifier contract: a settable Priority, ModifierData input and output flags, Apply on a
 * Path, and PreProcess.
 */
namespace Pathfinding
{
	public interface IPathModifier
	{
		int Priority { get; set; }

		ModifierData input { get; }

		ModifierData output { get; }

		void Apply(Path p, ModifierData source);

		void PreProcess(Path p);
	}
}
