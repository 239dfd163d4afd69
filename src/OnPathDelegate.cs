/*
 * Callback that takes one Path and returns nothing.
 */
using Pathfinding;

public delegate void OnPathDelegate(Path p);
