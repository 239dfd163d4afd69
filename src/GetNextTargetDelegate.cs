/*
 * Delegate that takes a Path and the current position and returns an array of Vector3 points.
 */
using Pathfinding;
using UnityEngine;

public delegate Vector3[] GetNextTargetDelegate(Path p, Vector3 currentPosition);
