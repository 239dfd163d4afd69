// Stand-in for the coDungeonGenerator plug-in: lays out rectangular rooms joined by corridors on a cell grid.
using System;
using System.Collections.Generic;

public class coDungeonGenerator
{
	public enum enDungeonSize { Small, Medium, Large }
	public enum enCorridors { Straight, Winding }
	public enum enRoomSize { Small, Medium, Large }

	public class Room
	{
		public int x, y, width, height;
		public int centerX { get { return x + width / 2; } }
		public int centerY { get { return y + height / 2; } }
	}

	public int width, height;
	public bool[,] floor;                         // [x, y]: true where the cell is floor
	public List<Room> rooms = new List<Room>();   // in the order they were laid; corridors join each to the one before

	// Lays out up to roomCount rooms (fewer when the grid is full) and their corridors; the outer ring of cells stays solid.
	public static coDungeonGenerator Generate(enDungeonSize size, enCorridors corridors, enRoomSize roomSize, int roomCount, int seed = -1)
	{
		var random = seed < 0 ? new Random() : new Random(seed);
		int side = size == enDungeonSize.Small ? 24 : size == enDungeonSize.Medium ? 36 : 48;
		int minRoom = roomSize == enRoomSize.Small ? 3 : roomSize == enRoomSize.Medium ? 4 : 6;
		int maxRoom = minRoom + (roomSize == enRoomSize.Large ? 3 : 2);
		var dungeon = new coDungeonGenerator { width = side, height = side, floor = new bool[side, side] };

		for (int attempt = 0; attempt < roomCount * 50 && dungeon.rooms.Count < roomCount; attempt++) {
			var room = new Room { width = random.Next(minRoom, maxRoom + 1), height = random.Next(minRoom, maxRoom + 1) };
			room.x = random.Next(1, side - room.width);
			room.y = random.Next(1, side - room.height);
			if (dungeon.rooms.Exists(other => room.x <= other.x + other.width && other.x <= room.x + room.width
				&& room.y <= other.y + other.height && other.y <= room.y + room.height))
				continue;
			for (int x = room.x; x < room.x + room.width; x++)
				for (int y = room.y; y < room.y + room.height; y++)
					dungeon.floor[x, y] = true;
			if (dungeon.rooms.Count > 0)
				dungeon.Corridor(dungeon.rooms[dungeon.rooms.Count - 1], room, corridors, random);
			dungeon.rooms.Add(room);
		}
		return dungeon;
	}

	// Straight: one bend (along x then y, or y then x). Winding: each step goes along x or y at random.
	void Corridor(Room a, Room b, enCorridors kind, Random random)
	{
		int x = a.centerX, y = a.centerY;
		bool xFirst = random.Next(2) == 0;
		floor[x, y] = true;
		while (x != b.centerX || y != b.centerY) {
			bool alongX = y == b.centerY || (x != b.centerX && (kind == enCorridors.Winding ? random.Next(2) == 0 : xFirst));
			if (alongX)
				x += Math.Sign(b.centerX - x);
			else
				y += Math.Sign(b.centerY - y);
			floor[x, y] = true;
		}
	}

	// A wall cell: not floor, with floor in one of its eight neighbours.
	public bool IsWall(int x, int y)
	{
		if (floor[x, y])
			return false;
		for (int dx = -1; dx <= 1; dx++)
			for (int dy = -1; dy <= 1; dy++)
				if (x + dx >= 0 && y + dy >= 0 && x + dx < width && y + dy < height && floor[x + dx, y + dy])
					return true;
		return false;
	}
}
