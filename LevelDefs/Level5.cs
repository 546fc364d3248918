/*
 * Builds the fixed 106 by 66 map for four players and exposes its display texts, player count and
 * game rules as static members. CreateLevel gives every cell a new Field, then paints layers in
 * order: dotted wall lattices in two discs, solid wall from circles centred off the left and right
 * edges, a band of NoGround circles along the middle row, wall bumps along the top and bottom, and
 * 3x3 resource patches. Later steps overwrite earlier ones on the same cell, so the order of the
 * ApplyOnCircle calls and the direct writes decides the final map. Starting resources and one
 * Tower per corner come last.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GameState;
using Utilities;
using RTSGameParameter;

namespace LevelDefs
{
	#region Level5
	/// <summary>
	/// The 5th Level
	/// </summary>
	public class Level5
	{
		/// <summary>
		/// Returned by Player; CreateLevel uses exactly these four PlayerIndex values for resources
		/// and Towers.
		/// </summary>
		private static int player = 4;
		/// <summary>
		/// Width and height of both the Playground and the InfluenceArea; circle centres are
		/// derived from them as fractions, e.g. 106 * 0.25f = 26.5, which the int cast turns into
		/// 26.
		/// </summary>
		private static int levelSizeX = 106;
		private static int levelSizeY = 66;

		public static string Size = "Large";
		public static string Name = "The bad world";
		public static string Info = "Slow ground. No room.\n" +
									"But the treasures\n" +
									"will compensate...\n" +
									"Are you bad enough?";

		/// <summary>
		/// Returns a new configuration on each call; every boolean switch is false here, while the
		/// threshold fields still carry values.
		/// </summary>
		public static GameConfigurationInput Rules()
		{
			return (new GameConfigurationInput
			{
				Influence = false,
				minInfluence = 1000,
				minResource = 10000,
				Resource = false,
				Plunder = false,
				minPlunder = 10,
				minUnits = 30,
				UnitMaster = false,
				armageddonTime = 10000,
				Armageddon = false
			});
		}

		public static int Player
		{
			get { return player; }
		}

		/// <summary>
		/// Builds a new Level on each call and only stores the eventDispatcher on it. The circle
		/// delegates write into level.Playground[x, y] directly, so the cells must exist before any
		/// map step runs.
		/// </summary>
		public static Level CreateLevel(EventDispatcher eventDispatcher)
		{
			// Level
			Level level = new Level()
			{
				// Level Options
				InfluenceMinRange = 4,
				InfluenceMaxRange = 48,
				EventDispatcher = eventDispatcher,

				// Level layer
				Playground = new Playground(levelSizeX, levelSizeY)
			};

			// Gives every cell its own Field; all later steps set Type and Surface on these
			// objects, so this loop has to run first.
			for (int y = 0; y < levelSizeY; y++)
			{
				for (int x = 0; x < levelSizeX; x++)
				{
					level.Playground[x, y] = new Field();
				}
			}

			List<PlayerIndex> players = new List<PlayerIndex>();
			players.Add(PlayerIndex.One);
			players.Add(PlayerIndex.Two);
			players.Add(PlayerIndex.Three);
			players.Add(PlayerIndex.Four);

			// Influence is tracked on a grid of the same size as the map.
			level.InfluenceArea = new InfluenceArea(levelSizeX, levelSizeY);

			#region map

			// place areas
			level.ApplyOnCircle((int)(levelSizeX * 0.25f),
				(int)(levelSizeY * 0.5f), 18,
				delegate(int x, int y, GameState.Field f)
				{
					// Only cells whose x and y are both multiples of 3 become Wall, so the disc of
					// radius 18 around (26, 33) holds a lattice of single pillars rather than a
					// solid block.
					if (x % 3 == 0 && y % 3 == 0)
					{
						level.Playground[x, y].Type = Field.FieldType.Wall;
					}
				});
			// Mirror lattice around (79, 33); 106 * 0.75f = 79.5 is cast to 79.
			level.ApplyOnCircle((int)(levelSizeX * 0.75f),
				(int)(levelSizeY * 0.5f), 18,
				delegate(int x, int y, GameState.Field f)
				{
					if (x % 3 == 0 && y % 3 == 0)
					{
						level.Playground[x, y].Type = Field.FieldType.Wall;
					}
				});

			// The centre x is -26, off the map, so with radius 35 only a cap reaching about 9
			// cells in from the left edge around the middle row can fall on the map. That cap is
			// solid Wall.
			level.ApplyOnCircle(-(int)(levelSizeX * 0.25f),
				(int)(levelSizeY * 0.5f), 35,
				delegate(int x, int y, GameState.Field f)
				{
					level.Playground[x, y].Type = Field.FieldType.Wall;
				});

			// Mirror cap on the right: 106 * 1.25f = 132.5 is cast to 132, so the wall reaches in
			// to about x = 97.
			level.ApplyOnCircle((int)(levelSizeX * 1.25f),
				(int)(levelSizeY * 0.5f), 35,
				delegate(int x, int y, GameState.Field f)
				{
					level.Playground[x, y].Type = Field.FieldType.Wall;
				});

			// NoGround circles at x = 0, 26, 53, 79, 106 on the centre line, radius 10, 15, 20, 15,
			// 10. The largest sits at the middle.
			for (int i = 0; i <= 4; i++)
			{
				// These circles only set Surface, so the Wall Type already painted by the edge
				// caps and lattices stays where they overlap.
				level.ApplyOnCircle(
					(int)(levelSizeX * 0.25f * i),
					(int)(levelSizeY * 0.5f),
					20 - 5 * Math.Abs(2 - i),
					delegate(int x, int y, GameState.Field f)
					{
						level.Playground[x, y].Surface = RTSGameParameter.FieldSurfaceType.NoGround;
					});
			}

			// Each pass puts radius-4 Wall bumps on the top row (y = 0) and on y = 66, one past
			// the bottom row. Each x is a truncated ninth of the width minus 11: i = 1 gives 11 -
			// 11 = 0, i = 2 gives 23 - 11 = 12, then 24, 36, 47, 59, 71, 83 and 94.
			for (int i = 1; i <= 9; i++)
			{
				level.ApplyOnCircle(
					(int)(levelSizeX * 0.111111f * i) - (int)(levelSizeX * 0.111111),
					levelSizeY,
					4,
					delegate(int x, int y, GameState.Field f)
					{
						level.Playground[x, y].Type = Field.FieldType.Wall;
					});
				level.ApplyOnCircle(
					(int)(levelSizeX * 0.111111f * i) - (int)(levelSizeX * 0.111111),
					0,
					4,
					delegate(int x, int y, GameState.Field f)
					{
						level.Playground[x, y].Type = Field.FieldType.Wall;
					});

				// For i = 3 to 7, a second row of bumps sits 12 cells in from each edge. Its
				// offset is (int)(11.78 - 5.0) = 6 instead of 11, so these bumps shift 5 cells
				// right: x = 29, 41, 52, 64 and 76.
				if (i >= 3 && i <= 7)
				{
					level.ApplyOnCircle(
						(int)(levelSizeX * 0.111111f * i) - (int)(levelSizeX * 0.111111 - 5.0),
						levelSizeY - 12,
						4,
						delegate(int x, int y, GameState.Field f)
						{
							level.Playground[x, y].Type = Field.FieldType.Wall;
						});
					level.ApplyOnCircle(
						(int)(levelSizeX * 0.111111f * i) - (int)(levelSizeX * 0.111111 - 5.0),
						12,
						4,
						delegate(int x, int y, GameState.Field f)
						{
							level.Playground[x, y].Type = Field.FieldType.Wall;
						});
				}
			}

			// Each pass of the 3x3 offset loop writes one cell of every patch, mirrored through
			// XSize - and YSize -. The corner patches centre on (5, 13), (101, 53), (5, 53) and
			// (101, 13).
			for (int i = -1; i <= 1; ++i)
				for (int j = -1; j <= 1; ++j)
				{
					level.Playground[5 + i, 13 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						5 + i, level.Playground.YSize - 13 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[5 + i,
						level.Playground.YSize - 13 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						5 + i, 13 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;

					// Patches around x = 25 and x = 30 at y = 31 and 35 sit inside the grid
					// circles, so their Type is reset to Free below. Moving that reset above
					// the lattice circles would let pillars cover them again.
					level.Playground[25 + i, 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						25 + i, level.Playground.YSize - 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[25 + i,
						level.Playground.YSize - 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						25 + i, 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;

					level.Playground[30 + i, 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						30 + i, level.Playground.YSize - 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[30 + i,
						level.Playground.YSize - 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						30 + i, 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;

					// Only Type is reset here; the Resource Surface set just above stays.
					level.Playground[25 + i, 31 + j].Type =
						GameState.Field.FieldType.Free;
					level.Playground[level.Playground.XSize -
						25 + i, level.Playground.YSize - 31 + j].Type =
						GameState.Field.FieldType.Free;
					level.Playground[25 + i,
						level.Playground.YSize - 31 + j].Type =
						GameState.Field.FieldType.Free;
					level.Playground[level.Playground.XSize -
						25 + i, 31 + j].Type =
						GameState.Field.FieldType.Free;

					level.Playground[30 + i, 31 + j].Type =
						GameState.Field.FieldType.Free;
					level.Playground[level.Playground.XSize -
						30 + i, level.Playground.YSize - 31 + j].Type =
						GameState.Field.FieldType.Free;
					level.Playground[30 + i,
						level.Playground.YSize - 31 + j].Type =
						GameState.Field.FieldType.Free;
					level.Playground[level.Playground.XSize -
						30 + i, 31 + j].Type =
						GameState.Field.FieldType.Free;

					// Patches around x = 46 and 53 and their mirrors near the centre are not reset
					// to Free.
					level.Playground[46 + i, 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						46 + i, level.Playground.YSize - 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[46 + i,
						level.Playground.YSize - 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						46 + i, 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;

					level.Playground[53 + i, 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						53 + i, level.Playground.YSize - 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[53 + i,
						level.Playground.YSize - 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						53 + i, 31 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
				}

			#endregion

			// Every player starts with 15000, and each PlayerIndex is added once.
			level.Resources.Add(PlayerIndex.One, 15000);
			level.Resources.Add(PlayerIndex.Two, 15000);
			level.Resources.Add(PlayerIndex.Three, 15000);
			level.Resources.Add(PlayerIndex.Four, 15000);

			// place castles
			RTSGameParameter.EntityType castleKind =
				RTSGameParameter.EntityType.Tower;
			// Each Tower stands 5.5 cells in from its corner: Three at (5.5, 60.5), Four at
			// (100.5, 60.5), Two at (100.5, 5.5) and One at (5.5, 5.5). Each call gets its own new
			// GameTime().
			level.AddNewBuilding(PlayerIndex.Three, new Vector2(
					5.5f, level.Playground.YSize - 5.5f),
					new GameTime(), castleKind, false);
			level.AddNewBuilding(PlayerIndex.Four, new Vector2(
					level.Playground.XSize - 5.5f, level.Playground.YSize - 5.5f),
					new GameTime(), castleKind, false);
			level.AddNewBuilding(PlayerIndex.Two, new Vector2(
					level.Playground.XSize - 5.5f, 5.5f),
					new GameTime(), castleKind, false);
			level.AddNewBuilding(PlayerIndex.One, new Vector2(
					5.5f, 5.5f),
					new GameTime(), castleKind, false);

			return level;
		}
	}
	#endregion
}
