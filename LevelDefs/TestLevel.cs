/*
 * Builds a fixed four-player test level: a 48 by 30 grid of fresh fields, an influence area of the
 * same size, 8000 starting resources per player and one barracks near each corner. CreateLevel
 * returns the fully populated Level, wired to the event dispatcher the caller passes in.
 */
using System.Collections.Generic;
using RTSGameParameter;
using GameState;
using Utilities;
using Microsoft.Xna.Framework;

namespace LevelDefs
{
    public class TestLevel
    {
        private static int player = 4;

        /// <summary>
        /// Player count of this level; CreateLevel names the four players directly and does not
        /// read this value.
        /// </summary>
        public static int Player
        {
            get { return player; }
        }


        //Player gibt die Spieleranzahl an
        private static int levelSizeX = 48, levelSizeY = 30;

        #region create
        public static Level CreateLevel(EventDispatcher eventDispatcher)
        {
            Level currentLevel = new Level();
            currentLevel.InfluenceMinRange = 4;
            currentLevel.InfluenceMaxRange = 48;
            currentLevel.EventDispatcher = eventDispatcher;
     
            //Erstellt Spielfeld
            currentLevel.Playground = new Playground(levelSizeX, levelSizeY);
            // Playground is indexed [x, y], so the outer loop walks y and the inner loop walks x;
            // every cell gets its own Field.
            for (int i = 0; i < levelSizeY; i++)
            {
                for (int j = 0; j < levelSizeX; j++)
                {
                    currentLevel.Playground[j, i] = new Field();
                }
            }

            List<PlayerIndex> playerList = new List<PlayerIndex>();
            playerList.Add(PlayerIndex.One);
            playerList.Add(PlayerIndex.Two);
            playerList.Add(PlayerIndex.Three);
            playerList.Add(PlayerIndex.Four);


            currentLevel.InfluenceArea = new InfluenceArea(levelSizeX, levelSizeY);


            currentLevel.Resources.Add(PlayerIndex.One, 8000);
            currentLevel.Resources.Add(PlayerIndex.Two, 8000);
            currentLevel.Resources.Add(PlayerIndex.Three, 8000);
            currentLevel.Resources.Add(PlayerIndex.Four, 8000);

            // Both loops run once (i = j = 0), so the 6.0 spacing terms add nothing and one
            // barracks is placed per player.
            for (int i = 0; i < 1; i++)
            {
                for (int j = 0; j < 1; j++)
                {
                    float jFloat = j;
                    float iFloat = i;
                    EntityType currentEntityType = EntityType.Barracks;

                    // Each barracks sits 5.5 units in from two edges. For example, player One is
                    // at (5.5, 5.5) and player Two is at (XSize - 5.5, 5.5).
                    currentLevel.AddNewBuilding(PlayerIndex.Four, new Vector2(5.5f + 6.0f * jFloat, currentLevel.Playground.YSize - 5.5f - 6.0f * iFloat), new GameTime(), currentEntityType, false);
                    currentLevel.AddNewBuilding(PlayerIndex.Three, new Vector2(currentLevel.Playground.XSize - 5.5f - 6.0f * jFloat, currentLevel.Playground.YSize - 5.5f - 6.0f * iFloat), new GameTime(), currentEntityType, false);
                    currentLevel.AddNewBuilding(PlayerIndex.Two, new Vector2(currentLevel.Playground.XSize - 5.5f - 6.0f * jFloat, 5.5f + 6.0f * iFloat), new GameTime(), currentEntityType, false);
                    currentLevel.AddNewBuilding(PlayerIndex.One, new Vector2(5.5f + 6.0f * jFloat, 5.5f + 6.0f * iFloat), new GameTime(), currentEntityType, false);
                }
            }
            return currentLevel;
        }

        #endregion
    }
}
