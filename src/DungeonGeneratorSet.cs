/*
 * Serializable settings for one generator run: coDungeonGenerator's size, corridor and room-size
 * options, plus a room count.
 */
using UnityEngine;

[System.Serializable]
public class DungeonGeneratorSet {
	public coDungeonGenerator.enDungeonSize dungeonSize;
	public coDungeonGenerator.enCorridors corridors;
	public coDungeonGenerator.enRoomSize roomSize;
	public int roomCount;
}
