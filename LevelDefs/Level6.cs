/*
 * Builds the small 80 by 50 map for four players, together with its texts, player count and rules.
 * CreateLevel creates every Field, sets starting resources, places one Tower per corner and adds
 * units for each player before any terrain is painted. It then draws the map with circle radii
 * scaled by 0.5: wall-cored NoGround patches along the top and bottom edges, a NoGround ring with
 * a Sand centre in the middle, NoGround dots and a wall ball on each side, and eight 3x3 resource
 * patches. Circle calls that touch the same cells overwrite each other in call order.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GameState;
using Utilities;
using RTSGameParameter;

namespace LevelDefs
{

	/// <summary>
	/// The 6'th Level
	/// </summary>
	public class Level6
	{
		private static int player = 4;
		/// <summary>
		/// 80 by 50 cells; the circle centres below are derived from these, e.g. 80 * 0.5f = 40.
		/// </summary>
		private static int levelSizeX = 80;
		private static int levelSizeY = 50;

		public static string Size = "Small";
		public static string Name = "The small, nice world";
		public static string Info = "It sounds sooo sweat.\n" +
									"But now leave your teddy\n" +
									"bear on the sofa.\n" +
									"This is fast and hard.";

		/// <summary>
		/// Returns a new configuration on each call, with every boolean switch set to false.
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
		/// Buildings and units are added before any Type or Surface is painted, so at that point
		/// every cell still holds the state that new Field() gave it.
		/// </summary>
		public static Level CreateLevel(EventDispatcher eventDispatcher)
		{
			Level level = new Level()
			{
				// Level Options
				InfluenceMinRange = 4,
				InfluenceMaxRange = 20,
				EventDispatcher = eventDispatcher,

				// Level layer
				Playground = new Playground(levelSizeX, levelSizeY)
			};

			// Every cell must hold a Field before the circle delegates run, since they write to f
			// directly.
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

			level.InfluenceArea = new InfluenceArea(levelSizeX, levelSizeY);

			// Every player starts with 8000.
			level.Resources.Add(PlayerIndex.One, 8000);
			level.Resources.Add(PlayerIndex.Two, 8000);
			level.Resources.Add(PlayerIndex.Three, 8000);
			level.Resources.Add(PlayerIndex.Four, 8000);

			int nextGroup = 1;
			// Both loops run once, so one Tower per player is placed with cx = cy = 0 and
			// nextGroup ends at 2.
			for (int i = 0; i < 1; i++)
			{
				for (int j = 0; j < 1; j++)
				{
					float cx = j, cy = i;
					RTSGameParameter.EntityType castleKind =
						RTSGameParameter.EntityType.Tower;
					// With cx = cy = 0, the Towers sit 5.5 cells in from each corner: Three at
					// (5.5, 44.5), Four at (74.5, 44.5), Two at (74.5, 5.5) and One at (5.5, 5.5).
					// The 6 * cx and 6 * cy terms would step further Towers 6 cells inward if the
					// loops ran more than once.
					level.AddNewBuilding(PlayerIndex.Three, new Vector2(
							5.5f + 6 * cx, level.Playground.YSize - 5.5f - 6 * cy),
							new GameTime(), castleKind, false);
					level.AddNewBuilding(PlayerIndex.Four, new Vector2(
							level.Playground.XSize - 5.5f - 6 * cx, level.Playground.YSize - 5.5f - 6 * cy),
							new GameTime(), castleKind, false);
					level.AddNewBuilding(PlayerIndex.Two, new Vector2(
							level.Playground.XSize - 5.5f - 6 * cx, 5.5f + 6 * cy),
							new GameTime(), castleKind, false);
					level.AddNewBuilding(PlayerIndex.One, new Vector2(
							5.5f + 6 * cx, 5.5f + 6 * cy),
							new GameTime(), castleKind, false);

					++nextGroup;
				}
			}

			// set the units
			for (int count = 0; count < 20; ++count)
			{
				// nextGroup is 2 after the Tower loop, so m takes the values 1 and 2. The 20
				// passes give 40 AddNewUnit calls per player, 20 with each second argument, in the
				// order Four, Three, One, Two.
				for (int m = 1; m <= nextGroup; ++m)
				{
					level.AddNewUnit(PlayerIndex.Four, m);
					level.AddNewUnit(PlayerIndex.Three, m);
					level.AddNewUnit(PlayerIndex.One, m);
					level.AddNewUnit(PlayerIndex.Two, m);
				}
			}

			#region map
			// Halves every circle radius below, so the raw numbers in the calls are twice the
			// radius drawn.
			float scale = 0.5f;

			// Five circle pairs along the top edge, centred at x = 16, 28, 40, 52, 64 and y = 2 *
			// i * i (8, 2, 0, 2, 8). Wall cores have radius 1.5 to 3.5, NoGround rings 4 to 6.
			for (int i = -2; i <= 2; ++i)
			{
				level.ApplyOnCircle(
						(int)(levelSizeX * 0.5f + i * 12),
						2 * i * i,
						scale * (3 + i * i),
						delegate(int x, int y, GameState.Field f)
						{
							f.Type = Field.FieldType.Wall;
						});
				// NoGround only changes Surface, so the Wall Type from the smaller circle stays.
				level.ApplyOnCircle(
						(int)(levelSizeX * 0.5f + i * 12),
						2 * i * i,
						scale * (8 + i * i),
						delegate(int x, int y, GameState.Field f)
						{
							f.Surface = RTSGameParameter.FieldSurfaceType.NoGround;
						});
				// little southern\northern line                
				level.ApplyOnCircle(
						(int)(levelSizeX * 0.5f + i * 12),
						levelSizeY - 2 * i * i,
						scale * (3 + i * i),
						delegate(int x, int y, GameState.Field f)
						{
							f.Type = Field.FieldType.Wall;
						});

				level.ApplyOnCircle(
						(int)(levelSizeX * 0.5f + i * 12),
						levelSizeY - 2 * i * i,
						scale * (8 + i * i),
						delegate(int x, int y, GameState.Field f)
						{
							f.Surface = RTSGameParameter.FieldSurfaceType.NoGround;
						});
			}

			// draw the big central line 
			level.ApplyOnCircle(
					(int)(levelSizeX * 0.5f),
					(int)(levelSizeY * 0.5f),
					scale * 18,
					delegate(int x, int y, GameState.Field f)
					{
						f.Surface = RTSGameParameter.FieldSurfaceType.NoGround;
					});

			// Runs after the radius 9 NoGround disc, so the inner radius 5 becomes Sand and only a
			// ring of NoGround remains. Swapping the two calls would cover the Sand.
			level.ApplyOnCircle(
					(int)(levelSizeX * 0.5f),
					(int)(levelSizeY * 0.5f),
					scale * 10,
					delegate(int x, int y, GameState.Field f)
					{
						f.Surface = RTSGameParameter.FieldSurfaceType.Sand;
					});

			// make 3 little lines 
			for (int i = 0; i < 3; i++)
			{
				// Dots at x = 3, 8 and 13 on row 25 with radius 4, 3.5 and 3, mirrored at x = 77,
				// 72 and 67 by subtracting the same offset from levelSizeX.
				level.ApplyOnCircle(
						i * 5 + 3,
						(int)(levelSizeY * 0.5f),
						scale * (8 - i),
						delegate(int x, int y, GameState.Field f)
						{
							f.Surface = RTSGameParameter.FieldSurfaceType.NoGround;
						});

				level.ApplyOnCircle(
						levelSizeX - (i * 5 + 3),
						(int)(levelSizeY * 0.5f),
						scale * (8 - i),
						delegate(int x, int y, GameState.Field f)
						{
							f.Surface = RTSGameParameter.FieldSurfaceType.NoGround;
						});
			}

			// the 2 balls on the little lines
			level.ApplyOnCircle(
					20,
					(int)(levelSizeY * 0.5f),
					scale * 4,
					delegate(int x, int y, GameState.Field f)
					{
						// A Wall ball of radius 2 at (20, 25) and its mirror at (60, 25), just
						// beyond the innermost dot at x = 13.
						f.Type = Field.FieldType.Wall;
					});

			level.ApplyOnCircle(
					levelSizeX - 20,
					(int)(levelSizeY * 0.5f),
					scale * 4,
					delegate(int x, int y, GameState.Field f)
					{
						f.Type = Field.FieldType.Wall;
					});

			for (int i = -1; i <= 1; ++i)
				for (int j = -1; j <= 1; ++j)
				{
					// The 3x3 resource patches near each corner around (5, 13), mirrored on both axes;
					// XSize - 5 + i gives x = 74..76.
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
				}

			for (int i = -1; i <= 1; ++i)
				for (int j = -1; j <= 1; ++j)
				{
					// Inner resource patches around (50, 29), (30, 21), (50, 21) and (30, 29): mirrors
					// of the same offsets.
					level.Playground[50 + i, 29 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						50 + i, level.Playground.YSize - 29 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[50 + i,
						level.Playground.YSize - 29 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
					level.Playground[level.Playground.XSize -
						50 + i, 29 + j].Surface =
						RTSGameParameter.FieldSurfaceType.Resource;
				}
			#endregion

			return level;
		}
	}
}
