/*
 * Window component whose Start and Update methods are empty.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

public class GuiLottery : GuiWindow
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
