/*
 * Draws the game with XNA's SpriteBatch. Draw opens one deferred batch and goes through the screen
 * list; each visible screen draws the playfield, main menu, level setup, a build menu or a
 * full-screen image. DrawGameField recomputes every pixel size from the viewport and the
 * playground each frame, then draws terrain, influence borders, buildings, units, health bars,
 * animations, cursors and overlays. Attacks recorded in LastAttacked, and destroy events received
 * after Bind, become Action animations in a shared list. Those handlers convert positions with the
 * size fields that DrawGameField sets, so before its first run every size is zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Utilities;
using RTSGameParameter;
using GameState;
using LevelDefs;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Game = GameState.Game;

namespace View2D
{

	public class RenderDevice
	{
        double profileTime;
        int profileCount;
        double profileDisplayTime;

        /// <summary>
        /// Pixel position of the playground's top-left corner, set by DrawGameField so the board is
        /// centred. Every field coordinate becomes pixels as offset + coordinate * field size.
        /// </summary>
        int xOffset;
        int yOffset;

        // sizes for screen
        int xSizeField;
        /// <summary>
        /// Pixel width and height of one field. DrawGameField makes the two equal, so code that
        /// mixes xSizeField into a vertical position still gets the right value.
        /// </summary>
        int ySizeField;
        /// <summary>
        /// Influence boundary thickness, set to 20 percent of the field size in DrawGameField.
        /// </summary>
        int xSizeInfluenceBoundary;
        int ySizeInfluenceBoundary;
        /// <summary>
        /// Unit sprite size: 1.5 fields, drawn centred on the unit's position.
        /// </summary>
        int xSizeUnit;
        int ySizeUnit;
        /// <summary>
        /// Cursor sprite size: 2.5 fields, centred on the cursor position.
        /// </summary>
        int xSizeCursor;
        int ySizeCursor;
        /// <summary>
        /// Health bar height: 15 percent of the unit sprite height, at least 1 pixel.
        /// </summary>
        int ySizeSelectionBeam;
        /// <summary>
        /// Unit health bar width: 60 percent of the unit sprite width.
        /// </summary>
        int xSizeUnitSelectionBeam;
        /// <summary>
        /// Building health bar width as a fraction of the building's pixel width. DrawGameField
        /// sets it to 1.0, so the bar spans the whole building.
        /// </summary>
        float xSizeBuildingSelectionBeamFactor;
        /// <summary>
        /// Size of one build-queue marker: 60 percent of a field, at least 2 pixels on each axis.
        /// </summary>
        int xSizeStripe;
        int ySizeStripe;
        /// <summary>
        /// Build menu symbol sizes. Min is 2 fields and max is 3.2 fields; max is used only for the
        /// selected outer symbol.
        /// </summary>
        int xSizeMenuSymbolMin;
        int xSizeMenuSymbolMax;
        int ySizeMenuSymbolMin;
        int ySizeMenuSymbolMax;
        /// <summary>
        /// Pixel distance of 2.5 fields. DrawMenuSymbol multiplies the screen's entity position
        /// factor by it to place each symbol around the cursor.
        /// </summary>
        float xCenterDistanceMenuSymbolFactor;
        float yCenterDistanceMenuSymbolFactor;
        /// <summary>
        /// Symbol size of three fields, set in DrawGameField.
        /// </summary>
        int xSizeSymbol;
        int ySizeSymbol;



        /// <summary>
        /// Gives access to the textures, fonts and effect created with this device.
        /// </summary>
        public GraphicsData GraphicsData{
            get { return graphicsData; }}

		GraphicsData graphicsData;
		GraphicsDevice graphicsDevice;
		SpriteBatch spriteBatch;

        /// <summary>
        /// Offsets in field units from a building's top-left field to its ten queue markers.
        /// DrawGameField rebuilds it each frame. drawBuildingsSelection indexes it by queue slot,
        /// which is why at most ten markers are shown.
        /// </summary>
        List<Vector2> stripePos=new List<Vector2>();

       /// <summary>
       /// The delegate instances are kept so Unbind can remove exactly the ones Bind added.
       /// </summary>
       BuildingDelegate buildingDestroyedDelegate;
        UnitDelegate unitDestroyedDelegate;

        /// <summary>
        /// Queues an explosion at a destroyed building. Its size is twice the building's footprint:
        /// a 2 by 2 building with 20 pixel fields gives 80 by 80 pixels. Start and end are the same
        /// point, so the effect does not travel.
        /// </summary>
        public void BuildingDestroyed(Building building)
        {
            // The centre is in field units and may be fractional. It is scaled and offset like
            // every other field coordinate.
            Vector2 center = building.GetRealCenterPosition;
            Vector2 size = new Vector2(
                2*RTSGameParameter.GameParameter.Get.SizeX(building.Type)*xSizeField,
                2*RTSGameParameter.GameParameter.Get.SizeY(building.Type)*ySizeField);
            Vector2 pos = new Vector2(xOffset + center.X * xSizeField,
                yOffset + center.Y * ySizeField);
            // Rotation is 0. The last argument is a constant here, while AddShootAction derives it
            // from the travel distance.
            actions.Add(new Action(graphicsData.GetBuildingExplosion, pos, pos, size, 0, 0.5f));
        }

        /// <summary>
        /// Queues the same explosion animation as for buildings, at a fixed size of two fields and
        /// centred on the unit's position.
        /// </summary>
        public void UnitDestroyed(Unit unit)
        {
            Vector2 size = new Vector2(
                2 * xSizeField,
                2 * ySizeField);
            Vector2 pos = new Vector2(xOffset + unit.Position.X * xSizeField,
                yOffset + unit.Position.Y * ySizeField);
            actions.Add(new Action(graphicsData.GetBuildingExplosion, pos, pos, size, 0, 0.5f));
        }

        /// <summary>
        /// Queues an attack animation from origin to target, both in field units. Both points
        /// become pixels, and the angle comes from the pixel direction. The last Action argument is
        /// the pixel distance times speedFactor: a 100 pixel shot at 0.002 gives 0.2.
        /// </summary>
        public void AddShootAction(TextureAnimation textureAnimation, Vector2 origin, Vector2 target, float speedFactor, bool motion)
        {
            Vector2 size = new Vector2(
                2 * xSizeField,
                2 * ySizeField);
            Vector2 start = new Vector2(xOffset + origin.X * xSizeField,
                yOffset + origin.Y * ySizeField);
            Vector2 end = new Vector2(xOffset + target.X * xSizeField,
                yOffset + target.Y * ySizeField);
            Vector2 direction = end - start;
            // Atan2 returns radians measured from +X towards +Y. On screen +Y is down, so positive
            // angles turn clockwise.
            float rotation = (float)Math.Atan2(direction.Y, direction.X);
            // For melee effects the start and end collapse to the midpoint. The rotation and the
            // distance used below still come from the full origin-to-target vector.
            if (!motion)
            {
                // no flying projectile: show the effect in the middle
                end = (start + end) / 2f;
                start = end;
            }
            // direction was taken before the midpoint collapse, so even a stationary effect gets a
            // distance-scaled value.
            actions.Add(new Action(textureAnimation, start, end, size, rotation, direction.Length() * speedFactor));
        }


		/// <summary>
		/// Creates the graphics data store and a SpriteBatch bound to the given device. Every draw
		/// method in this class goes through that one batch.
		/// </summary>
		public RenderDevice(GraphicsDevice graphicsDevice)
		{
			this.graphicsDevice = graphicsDevice;
			graphicsData = new GraphicsData();
			spriteBatch = new SpriteBatch(graphicsDevice);
		}

        /// <summary>
        /// Subscribes to destroy events so destroyed entities produce explosions. Each call stores
        /// new delegate instances, and Unbind removes only the stored ones. A second Bind without
        /// Unbind therefore leaves the first pair attached.
        /// </summary>
        public void Bind(EventDispatcher eventDispatcher)
        {
            buildingDestroyedDelegate = new BuildingDelegate(BuildingDestroyed);
            unitDestroyedDelegate = new UnitDelegate(UnitDestroyed);
            eventDispatcher.BuildingDestroyedEvent +=buildingDestroyedDelegate;
            eventDispatcher.UnitDestroyedEvent += unitDestroyedDelegate;
        }

        /// <summary>
        /// Detaches the handlers that Bind stored and clears the references. Removing a handler
        /// that is not subscribed does nothing to a C# event.
        /// </summary>
        public void Unbind(EventDispatcher eventDispatcher)
        {
            eventDispatcher.BuildingDestroyedEvent -= buildingDestroyedDelegate;
            eventDispatcher.UnitDestroyedEvent -= unitDestroyedDelegate;
            buildingDestroyedDelegate = null;
            unitDestroyedDelegate = null;
        }


        /// <summary>
        /// Maps a sine of the game time from [-1, 1] to [0, 1] and then onto [min, max]. With speed
        /// 10, min 1 and max 2, the value starts at 1.5 and repeats about every 0.63 seconds. The
        /// selection effect uses it to pulse selected entities.
        /// </summary>
        public static float Pulsate(GameTime gameTime, float speed, float min,float  max)
        {
            double time = gameTime.TotalGameTime.TotalSeconds * speed;
            return min +(float)( (Math.Sin(time) + 1) / 2) * (max - min);
        }

        /// <summary>
        /// Animations waiting or running. Event handlers, drawUnits and drawBuildings add them.
        /// DrawGameField starts and draws them and removes the finished ones.
        /// </summary>
        List<Action> actions = new List<Action>();

		/// <summary>
		/// Draws every unit by scanning all playground fields, so each field holds at most one
		/// unit. The open deferred batch is ended first because each unit needs its own immediate
		/// batch for the effect pass, and a deferred batch is reopened at the end for later
		/// drawing.
		/// </summary>
		void drawUnits(Game game,GameTime gameTime)
		{
			// A SpriteBatch cannot Begin again while already begun, so the caller's deferred batch
			// is closed here.
			spriteBatch.End();
			for (int y = 0; y < game.Level.Playground.YSize; y++)
			{
				for (int x = 0; x < game.Level.Playground.XSize; x++)
				{
					Unit unit = game.Level.Playground[x, y].Unit;
					if (unit != null)
					{
						Texture2D unitTexture;
						// Texture choice follows the unit type, animated by total game time.
						// Warriors and cavalry turn each recorded target into a stationary
						// near-attack effect at the midpoint, and archers turn it into a
						// travelling projectile.
						switch (unit.Type)
						{
							case EntityType.Warrior:
                                unitTexture = graphicsData.Warrior(gameTime.TotalGameTime.TotalSeconds);
                                foreach (Vector2 enemy in unit.LastAttacked)
                                {
                                    AddShootAction(graphicsData.GetNearAttack,
                                        unit.Position, enemy, 0.005f, false);
                                }
								break;
							case EntityType.Archer:
                                unitTexture = graphicsData.Archer(gameTime.TotalGameTime.TotalSeconds);
                                foreach (Vector2 enemy in unit.LastAttacked)
                                {
                                    AddShootAction(graphicsData.GetArcherShoot,
                                        unit.Position, enemy, 0.002f, true);
                                }
								break;
							case EntityType.Cavalry:
                                unitTexture = graphicsData.Cavalry(gameTime.TotalGameTime.TotalSeconds);
                                foreach (Vector2 enemy in unit.LastAttacked)
                                {
                                    AddShootAction(graphicsData.GetNearAttack,
                                        unit.Position, enemy, 0.005f, false);
                                }
								break;
							default:
								// Unit types not listed get no texture.
								unitTexture = null;
								break;
						}


                        // Clearing the recorded targets stops the same attacks from becoming
                        // animations again next frame.
                        if (unit.LastAttacked.Count > 0)
                        {
                            unit.LastAttacked.Clear();
                        }

						// The unit is tinted with its owner's cursor colour, so players are told
						// apart by colour.
						Color unitColor = game.Level.Cursors[unit.PlayerIndex].Color;
						// Immediate draws the sprite at once, while the effect's pass is applied.
						spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                        // One effect instance is shared by all units and buildings, so Intensity
                        // must be set before every draw. Selected entities pulse between 1 and 2
                        // and all others stay at 1.
                        Effect effect = graphicsData.SelectionEffect;
                        if (unit.IsSelected)
                        {
                            effect.Parameters["Intensity"].SetValue(Pulsate(gameTime,10,1f,2f));
                        }
                        else
                        {
                            effect.Parameters["Intensity"].SetValue(1f);
                        }
                        // The effect and its first pass are begun around the draw and ended in
                        // reverse order, before the batch ends.
                        effect.Begin();
                        effect.CurrentTechnique.Passes[0].Begin();
						// unit.Position is the centre of the unit's field, and subtracting 0.5
						// gives the field's corner. Half the extra sprite size is then subtracted
						// to centre the sprite. With 20 pixel fields, a 30 pixel sprite and X =
						// 3.5, left = 60 - 5 = 55, so the sprite spans 55 to 85 around the centre
						// at 70.
						spriteBatch.Draw(unitTexture,
							new Rectangle(xOffset + (int)(xSizeField * (unit.Position.X - 0.5f)) - ((xSizeUnit - xSizeField) / 2),
							yOffset + (int)(ySizeField * (unit.Position.Y - 0.5f)) - ((ySizeUnit - xSizeField) / 2),
							xSizeUnit,
							ySizeUnit),
							unitColor);
                        effect.CurrentTechnique.Passes[0].End();
                        effect.End(); 
						spriteBatch.End();
					}
				}
			}
			// Reopens the deferred batch so the caller can keep drawing as before.
			spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
		}

		/// <summary>
		/// Draws a health bar above each unit that is selected or was just hit. The bar is centred
		/// horizontally over the unit's field and sits one bar height above the field's top edge.
		/// </summary>
		void drawUnitsSelection(List<Unit> units)
		{
			foreach (Unit unit in units)
			{
				int xPos = xOffset + (int)((unit.Position.X - 0.5f) * xSizeField) + ((xSizeField - xSizeUnitSelectionBeam) / 2);
				int yPos = yOffset + (int)((unit.Position.Y - 0.5f) * ySizeField) - ySizeSelectionBeam;
				// Selected units get a red bar. Units that are only showing hits get a gray bar.
				if (unit.IsSelected || unit.JustHasReceivedHits)
				{
					Color beamColor = Color.Red;
					if (unit.IsSelected == false)
					{
						// unit is not selected but received hits
						beamColor = Color.Gray;
					}
					// Integer arithmetic: a 18 pixel bar at 50 of 100 health gives 9 pixels, and 0
					// health gives an empty bar. HealthMax must be nonzero, because integer
					// division by zero throws.
					int beamLength = xSizeUnitSelectionBeam * unit.Health / unit.HealthMax;
					// The full-width black rectangle is the bar's background. The coloured part is
					// drawn over it from the left, which works because the deferred batch keeps
					// call order.
					spriteBatch.Draw(graphicsData.WhitePixel,
						new Rectangle(xPos, yPos, xSizeUnitSelectionBeam, ySizeSelectionBeam), Color.Black);
					spriteBatch.Draw(graphicsData.WhitePixel,
						new Rectangle(xPos, yPos, beamLength, ySizeSelectionBeam), beamColor);
				}
			}
		}



        /// <summary>
        /// Draws one player's buildings, each in its own immediate batch with the selection effect,
        /// as drawUnits does. It then turns recorded attacks into travelling shots from the
        /// building centre.
        /// </summary>
        void drawBuildings(Game game, List<Building> buildings, GameTime gameTime)
		{
			spriteBatch.End();
			foreach (Building building in buildings)
			{

				Color buildingColor = game.Level.Cursors[building.PlayerIndex].Color;
                // While a building is in enemy territory, its colour flickers between owner and
                // opponent, faster as the capture nears completion.
                if (building.EnemyTerritorium)
                {
                    TimeSpan timeInEnemyTerritory = gameTime.TotalGameTime - building.EnemyTerritoriumTimeStamp;
                    // captureProgress is the fraction of the capture time already elapsed: 0 at the
                    // start, 1 when the capture time is reached.
                    double captureProgress = timeInEnemyTerritory.TotalMilliseconds / (RTSGameParameter.GameParameter.Get.TimeToGainEnemyBuilding);
                    // The cycle length is 300 + 700 * (1 - p) milliseconds, and the opponent
                    // colour shows for the first 100 + 200 * (1 - p) of them. At p = 0 that is 300
                    // of every 1000 ms. At p = 0.5 it is 200 of 650 ms, and at p = 1 it is 100 of
                    // 300 ms.
                    if (timeInEnemyTerritory.TotalMilliseconds % (300+700*(1-captureProgress)) < 100+800*(1-captureProgress)/4)
                    {
                        // The opponent's colour, taken from the cursor list like the owner's.
                        buildingColor = game.Level.Cursors[building.Opponent].Color;
                    }
                }
                Texture2D buildingTexture;
				// The texture follows the building type, animated by total game time. Other types
				// get no texture.
				switch (building.Type)
				{
					case EntityType.Barracks:
                        buildingTexture = graphicsData.Barracks(gameTime.TotalGameTime.TotalSeconds);
						break;
					case EntityType.Archery:
                        buildingTexture = graphicsData.Archery(gameTime.TotalGameTime.TotalSeconds);
						break;
					case EntityType.Stable:
                        buildingTexture = graphicsData.Stable(gameTime.TotalGameTime.TotalSeconds);
						break;
					case EntityType.Tower:
                        buildingTexture = graphicsData.Tower(gameTime.TotalGameTime.TotalSeconds);
						break;
					case EntityType.Mine:
                        buildingTexture = graphicsData.Mine(gameTime.TotalGameTime.TotalSeconds);
						break;
					default:
						buildingTexture = null;
						break;
				}
                // A building's Position is its top-left field in whole field units, so unlike
                // units no centring is applied.
                Position pos = building.Position;
				spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                Effect effect = graphicsData.SelectionEffect;
                if (building.IsSelected)
                {
                    effect.Parameters["Intensity"].SetValue(Pulsate(gameTime, 10, 1f, 2f));
                }
                else
                {
                    effect.Parameters["Intensity"].SetValue(1f);
                }
                effect.Begin();
                effect.CurrentTechnique.Passes[0].Begin();
				// The rectangle covers the building's full footprint: with 20 pixel fields, a 3 by
				// 2 building at (4, 5) covers 60 by 40 pixels starting at offset + (80, 100).
				spriteBatch.Draw(buildingTexture,
                    new Rectangle(xOffset + pos.X * xSizeField,
                        yOffset + pos.Y * ySizeField,
					RTSGameParameter.GameParameter.Get.SizeX(building.Type) * xSizeField,
					RTSGameParameter.GameParameter.Get.SizeY(building.Type) * ySizeField),
					buildingColor);
                effect.CurrentTechnique.Passes[0].End();
                effect.End();
                spriteBatch.End();

                // Each recorded target becomes a tower-shot projectile from the building's centre.
                // This applies to any building type with entries in LastAttacked.
                foreach (Vector2 enemy in building.LastAttacked)
                {
                    AddShootAction(graphicsData.GetTowerShoot,
                        building.GetRealCenterPosition, enemy, 0.002f, true);
                }
                // Cleared so each recorded attack is animated only once.
                if (building.LastAttacked.Count > 0)
                {
                    building.LastAttacked.Clear();
                }
			}
			// Restores the deferred batch the caller expects.
			spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
		}

        /// <summary>
        /// Draws a 2 px line from the entity's centre towards target and returns target unchanged.
        /// </summary>
        private Vector2 drawArrow(Entity entity, Vector2 target, Color color)
        {
            // The centre is the top-left corner plus half the size, in field units. SizeX yields
            // an integer, so the half is truncated: a width of 3 adds 1, not 1.5.
            float xc = entity.Position.X + RTSGameParameter.GameParameter.Get.SizeX(entity.Type) / 2;
            float yc = entity.Position.Y + RTSGameParameter.GameParameter.Get.SizeY(entity.Type) / 2;
            // The vector to the target, still in field units. Its length is scaled to pixels only
            // when the line is drawn.
            float xa = target.X - xc;
            float ya = target.Y - yc;
            Vector2 direction = new Vector2(xa, ya);
            direction.Normalize();
            // Acos of the normalised X gives an angle from 0 to pi. Mirroring it to 2 pi minus the
            // angle when Y is negative gives the full angle, matching Atan2 up to a full turn.
            double rot = Math.Acos(direction.X);
            if (direction.Y < 0)
            {
                rot = 2 * Math.PI - rot;
            }
            float length = new Vector2(xa, ya).Length();
            // From here on the centre is in pixels. length stays in field units and is scaled when
            // the source rectangle is built.
            xc = xOffset + xc * xSizeField;
            yc = yOffset + yc * ySizeField;
            // The white pixel is stretched to the line length by 2 pixels. The origin (0, 1) keeps
            // the line centred on the start point while it rotates.
            spriteBatch.Draw(graphicsData.WhitePixel,
				new Vector2(xc,yc),
				new Rectangle(0,0,(int)(length*xSizeField),2),
				color,
				(float)rot, new Vector2(0, 1), 1,SpriteEffects.None,0);

            return target;
        }


        /// <summary>
        /// Draws building health bars and build-queue markers. A bar appears when the building is
        /// selected, was just hit, or is still under construction, so unfinished buildings always
        /// show their progress.
        /// </summary>
        void drawBuildingsSelection(List<Building> buildings, GameTime gameTime)
		{
			foreach (Building building in buildings)
			{
				int buildingWidth = RTSGameParameter.GameParameter.Get.SizeX(building.Type);
				int croppedWidth = buildingWidth * xSizeField;
				// With the factor at 1.0 the bar width equals the building's pixel width, and the
				// centring term below is zero.
				int croppedBeamWidth = (int)(buildingWidth * xSizeField * xSizeBuildingSelectionBeamFactor);
				if (building.IsSelected || building.JustHasReceivedHits || building.IsConstructed == false)
				{
					Color beamColor = Color.Red;
					// A building that is unselected, whether hit or unfinished, gets a gray bar.
					if (building.IsSelected == false)
					{
						// building is not selected but received hits
						beamColor = Color.Gray;
					}
					// Example: a 2 field building with 20 pixel fields has a 40 pixel bar, and 30
					// of 120 health fills 10 pixels.
					int beamLength = croppedBeamWidth * building.Health / building.HealthMax ;
                    Position pos = building.Position;
					// Black background first, then the coloured health part over it, as with the
					// unit bars.
					spriteBatch.Draw(graphicsData.WhitePixel,
						new Rectangle(xOffset + pos.X * xSizeField + ((croppedWidth - croppedBeamWidth) / 2),
						yOffset + pos.Y * ySizeField - ySizeSelectionBeam, croppedBeamWidth, ySizeSelectionBeam), Color.Black);
					spriteBatch.Draw(graphicsData.WhitePixel,
						new Rectangle(xOffset + pos.X * xSizeField + ((croppedWidth - croppedBeamWidth) / 2),
						yOffset + pos.Y * ySizeField - ySizeSelectionBeam, beamLength, ySizeSelectionBeam), beamColor);
				}
                // One marker is drawn per queued unit, walking clockwise around the building from
                // its top-left corner along stripePos.
                if (building.RequestedBuildUnits > 0)
                {
                    int numberOfUnitsToBuild = building.RequestedBuildUnits;
                    // stripePos holds exactly ten entries, so higher counts must be capped before
                    // they are used as indices.
                    if (numberOfUnitsToBuild > 10)
                    {
                        //too many units in one building -> only 10 units can be displayed in queue
                        numberOfUnitsToBuild = 10;
                    }
                    Position pos = building.Position;
                    for (int i = 0; i < numberOfUnitsToBuild; i++)
                    {
                        // Each marker is the field at building corner + offset, shifted by half
                        // the difference between field and marker size so it is centred in that
                        // field.
                        spriteBatch.Draw(
                            graphicsData.QueueItem(gameTime.TotalGameTime.TotalSeconds),
                            new Rectangle(xOffset + (int)((pos.X + stripePos[i].X) * xSizeField) + (xSizeField - xSizeStripe) / 2,
                                yOffset + (int)((pos.Y + stripePos[i].Y) * ySizeField) + (ySizeField - ySizeStripe) / 2,
                                xSizeStripe, ySizeStripe),
                            Color.White);
                    }
                }
            }
        }


        /// <summary>
        /// Draws the final ranking over the playfield in fixed pixel positions. It does not depend
        /// on the viewport size. The surviving player takes the top row, and the other players
        /// follow in player order in the lower rows.
        /// </summary>
        private void drawRankingScreen(Game game)
        {
            int firstPlace = 0;
            string status;
            ScreenLevelSet levelScreen = (ScreenLevelSet)game.ScreenLogic.FindScreen(ScreenName.LevelSetup);
            // Players numbered above the human count are shown with the CPU label, which is why
            // these checks compare humanPlayers with the player number.
            int humanPlayers = levelScreen.HumanPlayers;
            // Vertical pixel positions of the four rows: 220, 390, 470 and 550.
            int pos1 = 220;
            int pos2 = 390;
            int pos3 = pos2 + 80;
            int pos4 = pos3 + 80;

            // Later checks overwrite earlier ones, so firstPlace ends up as the highest player still
            // in the game. It stays 0 if every player is out, and then no rows are drawn.
            if (game.Level.GameOver[PlayerIndex.One] == false) { firstPlace = 1; }
            if (game.Level.GameOver[PlayerIndex.Two] == false) { firstPlace = 2; }
            if (game.Level.GameOver[PlayerIndex.Three] == false) { firstPlace = 3; }
            if (game.Level.GameOver[PlayerIndex.Four] == false) { firstPlace = 4; }

            // Background for the ranking list.
            spriteBatch.Draw(graphicsData.Classification, new Rectangle(450, 100, 400, 600), Color.White);

            // Player one survived: the other players fill rows two to four in player order. A
            // player with a score of zero is skipped, which leaves that row empty.
            if (firstPlace == 1)
            {
                spriteBatch.Draw(graphicsData.Player1, new Rectangle(540, pos1, 200, 100), game.Level.Cursors[PlayerIndex.One].Color);
                status = "      Score ";
                status += game.Player[PlayerIndex.One].Score;
                // Each row shows the player image and below it, 70 pixels lower, the score text in
                // the player's colour.
                spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos1 + 70), game.Level.Cursors[PlayerIndex.One].Color);

                if (game.Player[PlayerIndex.Two].Score != 0)
                {
                    // With one human, every other player is labelled as a CPU.
                    if (humanPlayers == 1)
                    {
                        spriteBatch.Draw(graphicsData.CPU2, new Rectangle(540, pos2, 200, 100), game.Level.Cursors[PlayerIndex.Two].Color);
                    }
                    else
                    {
                        spriteBatch.Draw(graphicsData.Player2, new Rectangle(540, pos2, 200, 100), game.Level.Cursors[PlayerIndex.Two].Color);
                    }
                    status = "      Score ";
                    status += game.Player[PlayerIndex.Two].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos2 + 70), game.Level.Cursors[PlayerIndex.Two].Color);
                }

                if (game.Player[PlayerIndex.Three].Score != 0)
                {
                    if (humanPlayers < 3)
                    {
                        spriteBatch.Draw(graphicsData.CPU3, new Rectangle(540, pos3, 200, 100), game.Level.Cursors[PlayerIndex.Three].Color);
                    }
                    else
                    {
                        spriteBatch.Draw(graphicsData.Player3, new Rectangle(540, pos3, 200, 100), game.Level.Cursors[PlayerIndex.Three].Color);
                    }
                    status = "      Score ";
                    status += game.Player[PlayerIndex.Three].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos3 + 70), game.Level.Cursors[PlayerIndex.Three].Color);
                }

                if (game.Player[PlayerIndex.Four].Score != 0)
                {
                    if (humanPlayers < 4)
                    {
                        spriteBatch.Draw(graphicsData.CPU4, new Rectangle(540, pos4, 200, 100), game.Level.Cursors[PlayerIndex.Four].Color);
                    }
                    else
                    {
                        spriteBatch.Draw(graphicsData.Player4, new Rectangle(540, pos4, 200, 100), game.Level.Cursors[PlayerIndex.Four].Color);
                    }
                    status = "      Score ";
                    status += game.Player[PlayerIndex.Four].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos4 + 70), game.Level.Cursors[PlayerIndex.Four].Color);
                }
            }

            // Player two survived. Player one takes row two, three takes row three and four takes
            // row four.
            if (firstPlace == 2)
            {
                // Player two is a CPU only when there is a single human.
                if (humanPlayers == 1)
                {
                    spriteBatch.Draw(graphicsData.CPU2, new Rectangle(540, pos1, 200, 100), game.Level.Cursors[PlayerIndex.Two].Color);
                }
                else
                {
                    spriteBatch.Draw(graphicsData.Player2, new Rectangle(540, pos1, 200, 100), game.Level.Cursors[PlayerIndex.Two].Color);
                }
                status = "      Score ";
                status += game.Player[PlayerIndex.Two].Score;
                spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos1 + 70), game.Level.Cursors[PlayerIndex.Two].Color);

                if (game.Player[PlayerIndex.One].Score != 0)
                {

                    spriteBatch.Draw(graphicsData.Player1, new Rectangle(540, pos2, 200, 100), game.Level.Cursors[PlayerIndex.One].Color);
                    status = "      Score ";
                    status += game.Player[PlayerIndex.One].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos2 + 70), game.Level.Cursors[PlayerIndex.One].Color);
                }

                if (game.Player[PlayerIndex.Three].Score != 0)
                {
                    if (humanPlayers < 3)
                    {
                        spriteBatch.Draw(graphicsData.CPU3, new Rectangle(540, pos3, 200, 100), game.Level.Cursors[PlayerIndex.Three].Color);
                    }
                    else
                    {
                        spriteBatch.Draw(graphicsData.Player3, new Rectangle(540, pos3, 200, 100), game.Level.Cursors[PlayerIndex.Three].Color);
                    }
                    status = "      Score ";
                    status += game.Player[PlayerIndex.Three].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos3 + 70), game.Level.Cursors[PlayerIndex.Three].Color);
                }

                if (game.Player[PlayerIndex.Four].Score != 0)
                {
                    if (humanPlayers < 4)
                    {
                        spriteBatch.Draw(graphicsData.CPU4, new Rectangle(540, pos4, 200, 100), game.Level.Cursors[PlayerIndex.Four].Color);
                    }
                    else
                    {
                        spriteBatch.Draw(graphicsData.Player4, new Rectangle(540, pos4, 200, 100), game.Level.Cursors[PlayerIndex.Four].Color);
                    }
                    status = "      Score ";
                    status += game.Player[PlayerIndex.Four].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos4 + 70), game.Level.Cursors[PlayerIndex.Four].Color);
                }
            }

            // Player three survived. Player one takes row two, two takes row three and four takes
            // row four.
            if (firstPlace == 3)
            {

                if (humanPlayers < 3)
                {
                    spriteBatch.Draw(graphicsData.CPU3, new Rectangle(540, pos1, 200, 100), game.Level.Cursors[PlayerIndex.Three].Color);
                }
                else
                {
                    spriteBatch.Draw(graphicsData.Player3, new Rectangle(540, pos1, 200, 100), game.Level.Cursors[PlayerIndex.Three].Color);
                }
                status = "      Score ";
                status += game.Player[PlayerIndex.Three].Score;
                spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos1 + 70), game.Level.Cursors[PlayerIndex.Three].Color);

                if (game.Player[PlayerIndex.One].Score != 0)
                {
                    spriteBatch.Draw(graphicsData.Player1, new Rectangle(540, pos2, 200, 100), game.Level.Cursors[PlayerIndex.One].Color);
                    status = "      Score ";
                    status += game.Player[PlayerIndex.One].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos2 + 70), game.Level.Cursors[PlayerIndex.One].Color);
                }

                if (game.Player[PlayerIndex.Two].Score != 0)
                {
                    if (humanPlayers < 2)
                    {
                        spriteBatch.Draw(graphicsData.CPU2, new Rectangle(540, pos3, 200, 100), game.Level.Cursors[PlayerIndex.Two].Color);
                    }
                    else
                    {
                        spriteBatch.Draw(graphicsData.Player2, new Rectangle(540, pos3, 200, 100), game.Level.Cursors[PlayerIndex.Two].Color);
                    }
                    status = "      Score ";
                    status += game.Player[PlayerIndex.Two].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos3 + 70), game.Level.Cursors[PlayerIndex.Two].Color);
                }

                if (game.Player[PlayerIndex.Four].Score != 0)
                {
                    if (humanPlayers < 4)
                    {
                        spriteBatch.Draw(graphicsData.CPU4, new Rectangle(540, pos4, 200, 100), game.Level.Cursors[PlayerIndex.Four].Color);
                    }
                    else
                    {
                        spriteBatch.Draw(graphicsData.Player4, new Rectangle(540, pos4, 200, 100), game.Level.Cursors[PlayerIndex.Four].Color);
                    }
                    status = "      Score ";
                    status += game.Player[PlayerIndex.Four].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos4 + 70), game.Level.Cursors[PlayerIndex.Four].Color);
                }
            }

            // Player four survived. Players one to three fill rows two to four in order.
            if (firstPlace == 4)
            {

                if (humanPlayers < 4)
                {
                    spriteBatch.Draw(graphicsData.CPU4, new Rectangle(540, pos1, 200, 100), game.Level.Cursors[PlayerIndex.Four].Color);
                }
                else
                {
                    spriteBatch.Draw(graphicsData.Player4, new Rectangle(540, pos1, 200, 100), game.Level.Cursors[PlayerIndex.Four].Color);
                }
                status = "      Score ";
                status += game.Player[PlayerIndex.Four].Score;
                spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos1 + 70), game.Level.Cursors[PlayerIndex.Four].Color);

                if (game.Player[PlayerIndex.One].Score != 0)
                {
                    spriteBatch.Draw(graphicsData.Player1, new Rectangle(540, pos2, 200, 100), game.Level.Cursors[PlayerIndex.One].Color);
                    status = "      Score ";
                    status += game.Player[PlayerIndex.One].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos2 + 70), game.Level.Cursors[PlayerIndex.One].Color);
                }

                if (game.Player[PlayerIndex.Two].Score != 0)
                {
                    if (humanPlayers < 2)
                    {
                        spriteBatch.Draw(graphicsData.CPU2, new Rectangle(540, pos3, 200, 100), game.Level.Cursors[PlayerIndex.Two].Color);
                    }
                    else
                    {
                        spriteBatch.Draw(graphicsData.Player2, new Rectangle(540, pos3, 200, 100), game.Level.Cursors[PlayerIndex.Two].Color);
                    }
                    status = "      Score ";
                    status += game.Player[PlayerIndex.Two].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos3 + 70), game.Level.Cursors[PlayerIndex.Two].Color);
                }

                if (game.Player[PlayerIndex.Three].Score != 0)
                {
                    if (humanPlayers < 3)
                    {
                        spriteBatch.Draw(graphicsData.CPU3, new Rectangle(540, pos4, 200, 100), game.Level.Cursors[PlayerIndex.Three].Color);
                    }
                    else
                    {
                        spriteBatch.Draw(graphicsData.Player3, new Rectangle(540, pos4, 200, 100), game.Level.Cursors[PlayerIndex.Three].Color);
                    }
                    status = "      Score ";
                    status += game.Player[PlayerIndex.Three].Score;
                    spriteBatch.DrawString(graphicsData.StatusFont, status, new Vector2(560, pos4 + 70), game.Level.Cursors[PlayerIndex.Three].Color);
                }
            }
        }


        public void DrawCursor(PlayerIndex playerIndex,Game game, GameTime gameTime)
        {
            // Only players who are still in the game and not in the build menu get a cursor,
            // building fields and a status line.
            if (!game.Level.GameOver[playerIndex] && game.Player[playerIndex].PlayMode == PlayModeType.ArmyMode)
            {
                // Draws the building footprints available at the cursor before the cursor, so the
                // cursor sits on top.
                if (!game.Level.GameOver[playerIndex])
                {
                    drawBuildingFields(playerIndex, game);
                }

                Cursor cursor = game.Level.Cursors[playerIndex];
                // The cursor sprite is centred on the cursor position. The vertical term uses
                // xSizeField, which equals ySizeField after DrawGameField.
                int xPos = xOffset + (int)(cursor.Position.X * xSizeField) - (xSizeCursor / 2);
                int yPos = yOffset + (int)(cursor.Position.Y * xSizeField) - (ySizeCursor / 2);

                spriteBatch.Draw(
                graphicsData.Cursor(gameTime.TotalGameTime.TotalSeconds),
                new Rectangle(xPos, yPos, xSizeCursor, ySizeCursor),
                cursor.Color);

                // Resources are truncated to a whole number for display.
                int resources = (int)game.Level.Resources[playerIndex];
                // Multiplying by 100 before the division keeps integer precision. 150 owned fields
                // on a 20 by 15 board gives 15000 / 300 = 50, shown as "resources/50%".
                int influencePercent = 100 * game.Level.InfluenceArea.Count(playerIndex);
                influencePercent /= game.Level.Playground.XSize * game.Level.Playground.YSize;
                string status = resources.ToString()+"/"+influencePercent+"%";
                
                Vector2 fontSize = graphicsData.StatusFont.MeasureString(status);
                // The text is centred horizontally on the cursor sprite and ends just above its
                // top edge.
                Vector2 fontPos = new Vector2(xPos + xSizeCursor / 2 - fontSize.X / 2, yPos - fontSize.Y);

                DrawFontWithBorder(cursor.Color, graphicsData.StatusFont, status, fontPos, Color.Black);

            }
        }

        /// <summary>
        /// Draws the text four times, one pixel diagonally offset, in the back colour, and then
        /// once in front. The deferred batch keeps call order, so the front text covers the middle
        /// of the outline.
        /// </summary>
        private void DrawFontWithBorder(Color front, SpriteFont spriteFont, string str, Vector2 fontPos, Color backColor)
        {
            spriteBatch.DrawString(spriteFont, str, new Vector2(fontPos.X - 1, fontPos.Y - 1), backColor);
            spriteBatch.DrawString(spriteFont, str, new Vector2(fontPos.X + 1, fontPos.Y - 1), backColor);
            spriteBatch.DrawString(spriteFont, str, new Vector2(fontPos.X - 1, fontPos.Y + 1), backColor);
            spriteBatch.DrawString(spriteFont, str, new Vector2(fontPos.X + 1, fontPos.Y + 1), backColor);
            spriteBatch.DrawString(spriteFont, str, fontPos, front);
        }

        /// <summary>
        /// Covers each field of the type's footprint with the Placeable overlay. The footprint is
        /// placed from the given centre position. This method does not check placeability; callers
        /// decide when to call it.
        /// </summary>
        public void drawConcreteBuildingFields(EntityType type, Vector2 position)
        {// building topleft corner is selected
            Position topLeft = Building.TopLeftCornerFromCenterPosition(type, position);
            // building dimension
            Position dim = RTSGameParameter.GameParameter.Get.Size(type);
            for (int y = 0; y < dim.Y; y++)
            {
                for (int x = 0; x < dim.X; x++)
                {
                    spriteBatch.Draw(graphicsData.Placeable,
                        new Rectangle(xOffset + (x + topLeft.X) * xSizeField, yOffset + (y + topLeft.Y) * ySizeField, xSizeField, ySizeField), Color.White);
                }
            }
        }

        /// <summary>
        /// Shows which footprints could be built at the cursor. Mine and tower placement, or the
        /// separate mine check, shows a tower-sized footprint. Barracks placement shows a
        /// barracks-sized one. When both apply, the two overlays are drawn on top of each other.
        /// </summary>
        public void drawBuildingFields(PlayerIndex playerIndex, Game game)
        {
            // draw fields for towers, mine, barracks
            Cursor cursor= game.Level.Cursors[playerIndex];
            bool needsResource = game.Level.IsPlaceable(playerIndex, cursor.Position, EntityType.Mine, true) ||
                game.Level.IsPlaceable(playerIndex, cursor.Position, EntityType.Tower, true) ||
                game.Level.CheckMinePlacable(playerIndex, cursor.Position,true);
            bool freeOfResource = game.Level.IsPlaceable(playerIndex,cursor.Position,EntityType.Barracks,true);
            if (!needsResource && !freeOfResource)
            // no building allowed at any point
            {
                return;
            }

            // The barracks footprint is drawn first, so a tower footprint drawn after it lies on
            // top.
            if (freeOfResource)
            {
                drawConcreteBuildingFields(EntityType.Barracks, cursor.Position);
            }

            if (needsResource)
            {
                drawConcreteBuildingFields(EntityType.Tower, cursor.Position);
            }
        }


        /// <summary>
        /// Draws all visible screens in one deferred batch, in list order, so later screens appear
        /// over earlier ones. Each screen type is checked on its own, so several visible screens
        /// can all be drawn in the same frame.
        /// </summary>
        public void Draw(Game game, GameTime gameTime,GameState.ScreenLogic screenLogic)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            foreach (Screen screen in screenLogic.ScreenList)
            {
                if (screen.ScreenName == ScreenName.Game && screen.Visible)
                {
                    DrawGameField(game,gameTime);
                }

                if (screen.ScreenName == ScreenName.MainMenu && screen.Visible)
                {
                    DrawMainMenu(game, gameTime, screen);
                }

                if (screen.ScreenName == ScreenName.LevelSetup && screen.Visible)
                {
                    DrawLevelSetup(game, gameTime, screen);
                }

                // All four build screens share one drawing routine. DrawBuildingScreen works out
                // the player from the screen name.
                if (screen.ScreenName== ScreenName.BuildScreenOne ||
                    screen.ScreenName == ScreenName.BuildScreenTwo ||
                    screen.ScreenName == ScreenName.BuildScreenThree ||
                    screen.ScreenName == ScreenName.BuildScreenFour)
                {
                    if (screen.Visible)
                    {
                        DrawBuildingScreen(game, gameTime, screen);
                    }
                }
                if (screen.ScreenName == ScreenName.InfoScreen && screen.Visible)
                {
                    // The info and keyboard screens are single images stretched to the full
                    // viewport.
                    spriteBatch.Draw(graphicsData.CreditsBackground, new Rectangle(0, 0, graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height),
                        Color.White);
                }
                
                if (screen.ScreenName == ScreenName.Keyboard && screen.Visible)
                {
                    spriteBatch.Draw(graphicsData.KeyboardScreen, new Rectangle(0, 0, graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height),
                        Color.White);
                }
            }
            spriteBatch.End();
        }


        /// <summary>
        /// Draws one build menu symbol around the cursor, offset by the entity factor times 2.5
        /// fields. A symbol turns red when it cannot be placed or afforded. An affordable mine is
        /// red only if the separate mine placement check also fails.
        /// </summary>
        public void DrawMenuSymbol(PlayerIndex playerIndex,Game game,
            Vector2 centerPos, Vector2 entityFactor, bool selected, Texture2D texture, EntityType entityType)
        {

            Color symbolColor=Color.White;
            Color fontColor = Color.LightGray;
            Vector2 symbolCenter = centerPos + new Vector2(entityFactor.X * xCenterDistanceMenuSymbolFactor,
                entityFactor.Y * yCenterDistanceMenuSymbolFactor);
            if (!game.Level.IsPlaceable(playerIndex,game.Level.Cursors[playerIndex].Position, entityType,true) ||
                !game.Level.EnoughMoney(playerIndex,entityType))
            {
                // An unaffordable mine falls to the else branch below and is always red.
                if (entityType == EntityType.Mine && game.Level.EnoughMoney(playerIndex, entityType))
                {
                    if (!game.Level.CheckMinePlacable(playerIndex, game.Level.Cursors[playerIndex].Position, true))
                    {
                        symbolColor = Color.Red;
                        fontColor = Color.Red;
                    }
                }
                else
                {
                    symbolColor = Color.Red;
                    fontColor = Color.Red;
                }
            }
            int xSize = xSizeMenuSymbolMin;
            int ySize = ySizeMenuSymbolMin;
            // Only symbols with a factor of about unit length grow when selected and show their
            // cost. A factor of (0, -1) has length 1 and qualifies, while (0, 0) stays at the
            // minimum size with no text.
            if (entityFactor.Length() > 0.95f)
            {
                if (selected)
                {
                    xSize = xSizeMenuSymbolMax;
                    ySize = ySizeMenuSymbolMax;
                }

                string cost = RTSGameParameter.GameParameter.Get.EntityCost(entityType).ToString();
                Vector2 fontSize = graphicsData.StatusFont.MeasureString(cost);
                // The scale makes the cost text 1.2 fields tall: with 20 pixel fields and a
                // measured height of 25, the scale is 0.96.
                float fontScale = 1.2f*ySizeField/fontSize.Y;
                // The text is centred horizontally on the symbol, and its top is ySize / 2.5 below
                // the symbol's centre, inside the lower part of the symbol.
                Vector2 pos = new Vector2((int)(symbolCenter.X-(fontScale*fontSize.X /2)),(int)(symbolCenter.Y+ySize/2.5f));
                spriteBatch.DrawString(graphicsData.StatusFont,
                    cost, pos,fontColor, 0, new Vector2(0, 0), fontScale , SpriteEffects.None, 0);
            }
            // The symbol is drawn after the cost text, so in the deferred batch it lies over the
            // text where they overlap.
            spriteBatch.Draw(texture, new Rectangle((int)symbolCenter.X - xSize / 2, (int)symbolCenter.Y - ySize / 2, xSize, ySize), symbolColor);
        }





        /// <summary>
        /// Draws the five building symbols of one player's build menu around that player's cursor.
        /// The screen name decides the player, and an unknown name keeps player one.
        /// </summary>
        private void DrawBuildingScreen(Game game, GameTime gameTime, Screen screen)
        {
            ScreenBuildMenu actScreen = (ScreenBuildMenu)screen;
            PlayerIndex playerIndex = PlayerIndex.One;
            switch (actScreen.ScreenName)
            {
                case ScreenName.BuildScreenOne: playerIndex = PlayerIndex.One; break;
                case ScreenName.BuildScreenTwo: playerIndex = PlayerIndex.Two; break;
                case ScreenName.BuildScreenThree: playerIndex = PlayerIndex.Three; break;
                case ScreenName.BuildScreenFour: playerIndex = PlayerIndex.Four; break;
                default: break;
            }
            Cursor cursor = game.Level.Cursors[playerIndex];


            // Cursor position in pixels. Every symbol is offset from this point.
            Vector2 pos = new Vector2(xOffset + cursor.Position.X*xSizeField, yOffset + cursor.Position.Y*ySizeField);
            DrawMenuSymbol(playerIndex, game, pos, actScreen.GetEntityPositionFactor(EntityType.Barracks),
                actScreen.IsSelected(EntityType.Barracks),
                graphicsData.BarracksSymbolAlpha, EntityType.Barracks);
            DrawMenuSymbol(playerIndex, game, pos, actScreen.GetEntityPositionFactor(EntityType.Archery),
                actScreen.IsSelected(EntityType.Archery),
                graphicsData.ArcherySymbolAlpha, EntityType.Archery);
            DrawMenuSymbol(playerIndex, game, pos, actScreen.GetEntityPositionFactor(EntityType.Stable),
                actScreen.IsSelected(EntityType.Stable),
                 graphicsData.StableSymbolAlpha, EntityType.Stable);
            DrawMenuSymbol(playerIndex, game, pos, actScreen.GetEntityPositionFactor(EntityType.Mine),
                actScreen.IsSelected(EntityType.Mine),
                 graphicsData.MineSymbolAlpha, EntityType.Mine);
            DrawMenuSymbol(playerIndex, game, pos, actScreen.GetEntityPositionFactor(EntityType.Tower),
                actScreen.IsSelected(EntityType.Tower),
                 graphicsData.TowerSymbolAlpha, EntityType.Tower);
        }

 

        /// <summary>
        /// Draws the level setup panels next to the screen's position and fills them according to
        /// the current setup step: level choice, number of humans, or the human/CPU list. List
        /// positions are fixed pixels, and row spacing uses StatusFont's line spacing while the
        /// text uses LevelSetFont.
        /// </summary>
        private void DrawLevelSetup(Game game,GameTime gameTime, Screen screen)
        {
            ScreenLevelSet actScreen = (ScreenLevelSet)screen;
            spriteBatch.Draw(graphicsData.SubMenuBackground,
                new Rectangle((int)screen.Position.X -20, (int)screen.Position.Y-30, 340, 340), Color.White);

            spriteBatch.Draw(graphicsData.SubMenuBackground,
                new Rectangle((int)screen.Position.X + 350, (int)screen.Position.Y - 30, 380, 340), Color.White);

            // A description of the chosen level, drawn in the right panel.
            string levelName=LevelInfo.LevelInformation(actScreen.Level);
            DrawFontWithBorder(Color.White,
                graphicsData.LevelSetFont,levelName,
                new Vector2((int)screen.Position.X+380, (int)screen.Position.Y+20),
                Color.Black);
            string status="";
            if (actScreen.SettingWhat == SettingNow.chooseLevel)
            {
                DrawFontWithBorder(Color.White,
                graphicsData.LevelSetFont,
                    "Which Level?", new Vector2(320, 320), Color.Black);
            }
            // The number of rows is the number of entries in MaxPlayerPerLevel. Only the numbers 1
            // to 12 have a name in the switch below.
            int maxLevel=screen.ScreenLogic.MaxPlayerPerLevel.Count;
            Color textColor;
            if (actScreen.SettingWhat == SettingNow.chooseLevel)
            {
                // The row for level n is drawn n line spacings below the heading at y = 320.
                for (int level = 1; level <= maxLevel; level++)
                {
                    bool isCurrent = false;
                    switch (level)
                    {
                        case 1: if (actScreen.Level == Levels.level1) { isCurrent = true; }
                            status = Level1.Name; break;
                        case 2: if (actScreen.Level == Levels.level2) { isCurrent = true; }
                            status = Level2.Name; break;
                        case 3: if (actScreen.Level == Levels.level3) { isCurrent = true; }
                            status = Level3.Name; break;
                        case 4: if (actScreen.Level == Levels.level4) { isCurrent = true; }
                            status = Level4.Name; break;
                        case 5: if (actScreen.Level == Levels.level5) { isCurrent = true; }
                            status = Level5.Name; break;
                        case 6: if (actScreen.Level == Levels.level6) { isCurrent = true; }
                            status = Level6.Name; break;
                        case 7: if (actScreen.Level == Levels.level7) { isCurrent = true; }
                            status = Level7.Name; break;
                        case 8: if (actScreen.Level == Levels.level8) { isCurrent = true; }
                            status = Level8.Name; break;
                        case 9: if (actScreen.Level == Levels.level9) { isCurrent = true; }
                            status = Level9.Name; break;
                        case 10: if (actScreen.Level == Levels.level10) { isCurrent = true; }
                            status = Level10.Name; break;
                        case 11: if (actScreen.Level == Levels.level11) { isCurrent = true; }
                            status = Level11.Name; break;
                        case 12: if (actScreen.Level == Levels.level12) { isCurrent = true; }
                            status = Level12.Name; break;
                        default: break;
                    }
                    // The chosen level is white and the other levels are yellow.
                    if (isCurrent)
                    {
                        textColor = Color.White;
                    }
                    else
                    {
                        textColor = Color.Yellow;
                    }
                    DrawFontWithBorder(textColor, graphicsData.LevelSetFont,
                        status, new Vector2(320, 320 + level * graphicsData.StatusFont.LineSpacing), Color.Black);
                }
            }

            // One row is shown for each possible human count up to the level's player limit, and
            // the chosen count is white.
            if (actScreen.SettingWhat == SettingNow.choosePlayer)
            {
                DrawFontWithBorder(Color.White, graphicsData.LevelSetFont,
                      "Choose the Players", new Vector2(320, 320), Color.Black);
                if (actScreen.MaxPlayers >= 1)
                {
                    // The remaining seats are CPUs: with four seats this row reads "1 Human and 3
                    // CPUs".
                    status = "1 Human" + cpuString(actScreen.MaxPlayers - 1);
                    if (actScreen.HumanPlayers == 1)
                    {
                        textColor = Color.White;
                    }
                    else
                    {
                        textColor = Color.Yellow;
                    }
                    DrawFontWithBorder(textColor, graphicsData.LevelSetFont, status,  new Vector2(320, 350), Color.Black);
                }
                if (actScreen.MaxPlayers >= 2)
                {
                    status = "2 Humans" + cpuString(actScreen.MaxPlayers - 2);
                    if (actScreen.HumanPlayers == 2)
                    {
                        textColor = Color.White;
                    }
                    else
                    {
                        textColor = Color.Yellow;
                    }
                    DrawFontWithBorder(textColor, graphicsData.LevelSetFont,
                     status , new Vector2(320, 350 + graphicsData.StatusFont.LineSpacing), Color.Black);
                }
                if (actScreen.MaxPlayers >= 3)
                {
                    status = "3 Humans" + cpuString(actScreen.MaxPlayers - 3);
                    if (actScreen.HumanPlayers == 3)
                    {
                        textColor = Color.White;
                    }
                    else
                    {
                        textColor = Color.Yellow;
                    }
                    DrawFontWithBorder(textColor, graphicsData.LevelSetFont,
                     status, new Vector2(320, 350 + graphicsData.StatusFont.LineSpacing * 2), Color.Black);
                }
                if (actScreen.MaxPlayers >= 4)
                {
                    status = "4 Humans" + cpuString(actScreen.MaxPlayers - 4);
                    if (actScreen.HumanPlayers == 4)
                    {
                        textColor = Color.White;
                    }
                    else
                    {
                        textColor = Color.Yellow;
                    }
                    DrawFontWithBorder(textColor, graphicsData.LevelSetFont, status,  new Vector2(320, 350 + graphicsData.StatusFont.LineSpacing * 3), Color.Black);
                }

            }
            // Lists every seat, starting two line spacings below the heading. Seats numbered up to
            // the human count are humans, and the rest are CPUs.
            if(actScreen.SettingWhat == SettingNow.chooseAI)
            {
                DrawFontWithBorder(Color.White, graphicsData.LevelSetFont,
                     "Human/CPU Players", new Vector2(320, 320), Color.Black);
                for (int player = 1; player <= actScreen.MaxPlayers; player++)
                {
                    if (player <= actScreen.HumanPlayers)
                    {
                        status = "Player " + player + ": Human";
                    }
                    else
                    {
                        status = "Player " + player + ": CPU";
                    }
                    DrawFontWithBorder(Color.White, graphicsData.LevelSetFont, status,
                        new Vector2(320, 320 + (player+1) * graphicsData.StatusFont.LineSpacing), Color.Black);
                }
            }

        }


        /// <summary>
        /// Builds the CPU suffix for a player-count row. 0 or less gives an empty string, 1 gives "
        /// and 1 CPU" and 2 gives " and 2 CPUs".
        /// </summary>
        private string cpuString(int count)
        {
            if (count <= 0)
            {
                return "";
            }
            return " and " + count+" CPU"+((count>1)?"s":"");
        }

        /// <summary>
        /// Draws the main menu over a viewport-sized background, with the instruction image in the
        /// bottom-right corner. The seven entries form a staircase from (40, 300), each 80 pixels
        /// right and 50 pixels down from the last. The selected entry is white and the others
        /// yellow.
        /// </summary>
        private void DrawMainMenu(Game game, GameTime gameTime, Screen screen)
        {
            spriteBatch.Draw(graphicsData.MainMenuBackground, new Rectangle((int)screen.Position.X, (int)screen.Position.Y, graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height), Color.White);

            // The instruction image keeps its own size and sits 20 pixels in from the right and
            // bottom edges.
            spriteBatch.Draw(graphicsData.MainMenuInstruction, new Rectangle(-20 + graphicsDevice.Viewport.Width - graphicsData.MainMenuInstruction.Width, -20 + graphicsDevice.Viewport.Height - graphicsData.MainMenuInstruction.Height, graphicsData.MainMenuInstruction.Width, graphicsData.MainMenuInstruction.Height), Color.White);

            ScreenMain mainScreen = (ScreenMain)screen;
            Color entryColor;
            int pos = 0;
            int xStep = 80;
            int yStep = 50;
            int xpos = 40;
            int ypos = 300;

            if (mainScreen.MenuSelection == MenuMain.Levelsettings)
            {
                // pos counts entries, so entry 3 lands at (40 + 240, 300 + 150) = (280, 450).
                spriteBatch.Draw(graphicsData.SetLevel, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.White);
            }
            else
            {
                spriteBatch.Draw(graphicsData.SetLevel, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.Yellow);
            }
            pos++;

            if (mainScreen.MenuSelection == MenuMain.Start)
            {
                spriteBatch.Draw(graphicsData.Start, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.White);
            }
            else
            {
                spriteBatch.Draw(graphicsData.Start, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.Yellow);
            }
            pos++;

            if (mainScreen.MenuSelection == MenuMain.Continue)
            {
                entryColor = Color.White;
                spriteBatch.Draw(graphicsData.Continuem, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), entryColor);
            }
            else
            {
                entryColor = Color.Yellow;
                spriteBatch.Draw(graphicsData.Continuem, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), entryColor);
            }
            pos++;

            if (mainScreen.MenuSelection == MenuMain.Tutorial)
            {
                spriteBatch.Draw(graphicsData.Tutorial, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.White);
            }
            else
            {
                spriteBatch.Draw(graphicsData.Tutorial, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.Yellow);
            }
            pos++;
            

            if (mainScreen.MenuSelection == MenuMain.Keyboard)
            {
                entryColor = Color.White;
                spriteBatch.Draw(graphicsData.Keyboard, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), entryColor);
            }
            else
            {
                entryColor = Color.Yellow;
                spriteBatch.Draw(graphicsData.Keyboard, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), entryColor);
            }
            pos++;

            if (mainScreen.MenuSelection == MenuMain.Credits)
            {
                spriteBatch.Draw(graphicsData.Credits, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.White);
            }
            else
            {
                spriteBatch.Draw(graphicsData.Credits, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.Yellow);
            }
            pos++;
            

            if (mainScreen.MenuSelection == MenuMain.Exit)
            {
                spriteBatch.Draw(graphicsData.Exitm, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.White);
            }
            else
            {
                spriteBatch.Draw(graphicsData.Exitm, new Rectangle(xpos + pos * xStep, ypos + pos * yStep, 200, 100), Color.Yellow);
            }
        }

        /// <summary>
        /// Recomputes the whole layout from the viewport, then draws the game field in
        /// back-to-front order. The event handlers and the other helpers read the sizes set here.
        /// </summary>
        private void DrawGameField(Game game, GameTime gameTime)
		{
			Viewport viewport = graphicsDevice.Viewport;
			int width = viewport.Width;
			int height = graphicsDevice.Viewport.Height;
			// Integer division leaves leftover pixels, which the offsets below split evenly on
			// both sides.
			xSizeField = width / game.Level.Playground.XSize;
			ySizeField = height / game.Level.Playground.YSize;
			// Fields are kept square by using the smaller size. On a 1280 by 720 viewport with a
			// 40 by 30 board, the sizes 32 and 24 both become 24, and the offsets are 160 and 0.
			if (xSizeField > ySizeField)
			{
				xSizeField = ySizeField;
			}
			else
			{
				ySizeField = xSizeField;
			}
			xOffset = (width - (xSizeField * game.Level.Playground.XSize)) / 2;
			yOffset = (height - (ySizeField * game.Level.Playground.YSize)) / 2;
			xSizeInfluenceBoundary = (int)(xSizeField * 0.2);
			ySizeInfluenceBoundary = (int)(ySizeField * 0.2);
			xSizeUnit = (int)(xSizeField * 1.5);
			ySizeUnit = (int)(ySizeField * 1.5);
			xSizeCursor = (int)(xSizeField * 2.5);
			ySizeCursor = (int)(ySizeField * 2.5);
			// The bar height has a minimum of 1 pixel so bars stay visible on tiny fields.
			ySizeSelectionBeam = (int)(ySizeUnit * 0.15);
			if (ySizeSelectionBeam < 1)
			{
				ySizeSelectionBeam = 1;
			}
			xSizeUnitSelectionBeam = (int)(xSizeUnit * 0.6);
			xSizeBuildingSelectionBeamFactor = 1.0f;
			// Queue markers have a minimum of 2 pixels on each axis.
			xSizeStripe = (int)(0.6 * (xSizeField));
			if (xSizeStripe < 2)
			{
				xSizeStripe = 2;
			}
			ySizeStripe = (int)(0.6 * (ySizeField));
			if (ySizeStripe < 2)
			{
				ySizeStripe = 2;
			}
			// The offsets place the markers just outside a 3 by 2 field area. Corners are pushed
			// out by 0.15 fields and the middle markers by half that, in clockwise order starting
			// at the top-left.
			float boundary = 0.15f;
			stripePos.Clear();
			stripePos.Add(new Vector2(-boundary, -boundary));
			stripePos.Add(new Vector2(1.0f - (boundary / 2), -boundary));
			stripePos.Add(new Vector2(2.0f + (boundary / 2), -boundary));
			stripePos.Add(new Vector2(3.0f + boundary, -boundary));
			stripePos.Add(new Vector2(3.0f + boundary, 1.0f));
			stripePos.Add(new Vector2(3.0f + boundary, 2.0f + boundary));
			stripePos.Add(new Vector2(2.0f + (boundary / 2), 2.0f + boundary));
			stripePos.Add(new Vector2(1.0f - (boundary / 2), 2.0f + boundary));
			stripePos.Add(new Vector2(-boundary, 2.0f + boundary));
			stripePos.Add(new Vector2(-boundary, 1.0f));

			xSizeMenuSymbolMin = xSizeField * 2;
			xSizeMenuSymbolMax = (int)(xSizeField * 3.2);
			ySizeMenuSymbolMin = ySizeField * 2;
			ySizeMenuSymbolMax = (int)(ySizeField * 3.2);
			xCenterDistanceMenuSymbolFactor = xSizeField * 2.5f;
			yCenterDistanceMenuSymbolFactor = ySizeField * 2.5f;
			xSizeSymbol = 3 * xSizeField;
			ySizeSymbol = 3 * ySizeField;

			//draw terrain
			for (int y = 0; y < game.Level.Playground.YSize; y++)
			{
				for (int x = 0; x < game.Level.Playground.XSize; x++)
				{
                    Texture2D texture = null;
                    Texture2D overlayTexture=null;
					// Only free and building fields choose a texture by surface. Any other surface
					// falls back to FreeField.
					if (game.Level.Playground[x, y].Type == Field.FieldType.Free || game.Level.Playground[x, y].Type == Field.FieldType.Building)
					{
						// Surface picks the texture. Resource fields are animated by game time,
						// and surfaces not listed use FreeField.
						switch (game.Level.Playground[x, y].Surface)
						{
							case FieldSurfaceType.Mud:
								texture = graphicsData.Mud;
								break;
							case FieldSurfaceType.Sand:
								texture = graphicsData.Sand;
								break;
							case FieldSurfaceType.Ruins:
								texture = graphicsData.Ruins;
								break;
							case FieldSurfaceType.Street:
								texture = graphicsData.Street;
								break;
                            case FieldSurfaceType.Resource:
                                texture = graphicsData.ResourceField(gameTime.TotalGameTime.TotalSeconds);
                                break;
							default:
								texture = graphicsData.FreeField;
								break;
						}
					}
					else
					{
						// Water is animated. Walls use the wood texture, and any other type gets
						// no texture and is skipped.
						if (game.Level.Playground[x, y].Type == Field.FieldType.Water)
						{
							texture = graphicsData.Water(gameTime.TotalGameTime.TotalSeconds);
						}
						else if (game.Level.Playground[x, y].Type == Field.FieldType.Wall)
						{
							texture = graphicsData.Wood;
						}
					}
					// Blood is drawn over the terrain texture of the same field.
					if (game.Level.Playground[x,y].Blood)
					{
						overlayTexture=graphicsData.Blood;
					}

					if (texture!=null)
					{
                        spriteBatch.Draw(texture,
							new Rectangle(xOffset + (x * xSizeField), yOffset + (y * ySizeField), xSizeField,
								ySizeField), Color.White);
					}
                    if (overlayTexture != null)
                    {
                        spriteBatch.Draw(overlayTexture,
                            new Rectangle(xOffset + (x * xSizeField), yOffset + (y * ySizeField), xSizeField,
                                ySizeField), Color.White);
                    }
				}
			}

			//draw influence borders
			InfluenceArea influenceArea = game.Level.InfluenceArea;
			for (int y = 0; y < influenceArea.YSize; y++)
			{
				for (int x = 0; x < influenceArea.XSize; x++)
				{
					// -1 means no player has the most influence there. Border fields of an owned
					// area are tinted with the owner's cursor colour through the semi-transparent
					// pixel.
					int fieldInfluence = influenceArea[x, y].MostInfluence;
					if (fieldInfluence != -1 && game.Level.InfluenceArea.IsBorder(x, y))
					{
                        spriteBatch.Draw(graphicsData.WhiteAlphaPixel,
                            new Rectangle(xOffset + (x * xSizeField),
								yOffset + (y * ySizeField), xSizeField, ySizeField), game.Level.Cursors[PlayerIndexHelper.PlayerToPlayerIndex[fieldInfluence]].Color);
					}
				}
			}

			// Buildings of every player are drawn first, so units appear over them.
			drawBuildings(game, game.Level.Buildings[PlayerIndex.One],gameTime);
            drawBuildings(game,game.Level.Buildings[PlayerIndex.Two],gameTime);
			drawBuildings(game, game.Level.Buildings[PlayerIndex.Three],gameTime);
            drawBuildings(game, game.Level.Buildings[PlayerIndex.Four],gameTime);

            drawUnits(game,gameTime);

            // Health bars and queue markers are drawn after units so they are never hidden.
            drawBuildingsSelection(game.Level.Buildings[PlayerIndex.One], gameTime);
            drawBuildingsSelection(game.Level.Buildings[PlayerIndex.Two], gameTime);
            drawBuildingsSelection(game.Level.Buildings[PlayerIndex.Three], gameTime);
            drawBuildingsSelection(game.Level.Buildings[PlayerIndex.Four], gameTime);

            // Finished actions are removed before the rest are drawn. Actions added this frame,
            // including those from drawUnits and drawBuildings above, start at the current time on
            // their first pass.
            actions.RemoveAll(action =>  action.IsStarted && action.IsFinished(gameTime.TotalGameTime.TotalSeconds));
            foreach (Action action in actions)
            {
                if (!action.IsStarted)
                {
                    action.Start(gameTime.TotalGameTime.TotalSeconds);
                }
                action.Draw(spriteBatch, gameTime.TotalGameTime.TotalSeconds);
            }

            // Cursors and their status lines are drawn over all field content.
            DrawCursor(PlayerIndex.One, game, gameTime);
            DrawCursor(PlayerIndex.Two, game, gameTime);
            DrawCursor(PlayerIndex.Three, game, gameTime);
            DrawCursor(PlayerIndex.Four, game, gameTime);

            {
                // select scores
                int gameOverCount = 0;
                // Counts players marked game over. With four player slots, more than two means at
                // most one player is left, and the ranking is shown.
                if (game.Level.GameOver[PlayerIndex.One]) { gameOverCount++; }
                if (game.Level.GameOver[PlayerIndex.Two]) { gameOverCount++; }
                if (game.Level.GameOver[PlayerIndex.Three]) { gameOverCount++; }
                if (game.Level.GameOver[PlayerIndex.Four]) { gameOverCount++; }

                if (gameOverCount > 2)
                { drawRankingScreen(game); }

                // Each listed tutorial state shows its instruction image at the same fixed
                // rectangle over the field. Values not listed draw no image.
                if (game.ScreenLogic.TutorialState == 1)
                {
                    spriteBatch.Draw(graphicsData.Instruction1, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 2)
                {
                    spriteBatch.Draw(graphicsData.Instruction2, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 4)
                {
                    spriteBatch.Draw(graphicsData.Instruction3, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 5)
                {
                    spriteBatch.Draw(graphicsData.Instruction4, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 6)
                {
                    spriteBatch.Draw(graphicsData.Instruction5, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 7)
                {
                    spriteBatch.Draw(graphicsData.Instruction6, new Rectangle(238, 180, 800, 492), Color.White);
                }


                if (game.ScreenLogic.TutorialState == 9)
                {
                    spriteBatch.Draw(graphicsData.Instruction7, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 11)
                {
                    spriteBatch.Draw(graphicsData.Instruction8, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 121)
                {
                    spriteBatch.Draw(graphicsData.Instruction8a, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 13)
                {
                    spriteBatch.Draw(graphicsData.Instruction9, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 131)
                {
                    spriteBatch.Draw(graphicsData.Instruction9a, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 132)
                {
                    spriteBatch.Draw(graphicsData.Instruction9b, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 133)
                {
                    spriteBatch.Draw(graphicsData.Instruction9c, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 134)
                {
                    spriteBatch.Draw(graphicsData.Instruction9d, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 14)
                {
                    spriteBatch.Draw(graphicsData.Instruction10, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 17)
                {
                    spriteBatch.Draw(graphicsData.Instruction11, new Rectangle(238, 180, 800, 492), Color.White);
                }
                if (game.ScreenLogic.TutorialState == 19)
                {
                    spriteBatch.Draw(graphicsData.Instruction12, new Rectangle(238, 180, 800, 492), Color.White);
                }
            }
        }
    }
}
