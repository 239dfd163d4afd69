/*
 * Four modes, None, Random, RandomSpreadOut and Custom, numbered 0 to 3.
 */
using System;

namespace Pathfinding
{
	public enum HeuristicOptimizationMode
	{
		None,
		Random,
		RandomSpreadOut,
		Custom
	}
}
