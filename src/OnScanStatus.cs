/*
 * Callback that receives a Progress value and returns nothing.
 */
using System;
using Pathfinding;

public delegate void OnScanStatus(Progress progress);
