/*
 * Callback that takes one NavGraph and returns nothing.
 */
using Pathfinding;

public delegate void OnGraphDelegate(NavGraph graph);
