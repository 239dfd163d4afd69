/*
 * Callback that takes one GraphNode and returns nothing, declared outside the Pathfinding
 * namespace.
 */
using Pathfinding;

public delegate void NodeDelegate(GraphNode node);
