/*
 * Maps between XNA PlayerIndex values and zero-based player numbers 0 to 3, and builds lists of
 * all four indices or of the three other than a given one. Init must run before either map is
 * read. Calling it a second time throws, because SortedList.Add rejects keys that are already
 * present.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Utilities
{
    public static class PlayerIndexHelper
    {
        public static SortedList<PlayerIndex, int> PlayerIndexToPlayer = new SortedList<PlayerIndex, int>();
        /// <summary>
        /// Until Init runs, every slot holds the enum default, PlayerIndex.One.
        /// </summary>
        public static PlayerIndex[] PlayerToPlayerIndex = new PlayerIndex[4];

        public static List<PlayerIndex> AllPlayersList()
        {
            var retval = new List<PlayerIndex>();
            retval.Add(PlayerIndex.One);
            retval.Add(PlayerIndex.Two);
            retval.Add(PlayerIndex.Three);
            retval.Add(PlayerIndex.Four);

            return retval;
        }

        public static List<PlayerIndex> AllEnemyPlayersList(PlayerIndex playerIndex)
        {
            var retval = AllPlayersList();
            // A fresh list is built on each call, so removing from it leaves the others untouched;
            // passing Two yields One, Three, Four.
            retval.Remove(playerIndex);
            return retval;
        }

        public static void Init()
        {
            PlayerIndexToPlayer.Add(PlayerIndex.One, 0);
            PlayerIndexToPlayer.Add(PlayerIndex.Two, 1);
            PlayerIndexToPlayer.Add(PlayerIndex.Three, 2);
            PlayerIndexToPlayer.Add(PlayerIndex.Four, 3);

            PlayerToPlayerIndex[0] = PlayerIndex.One;
            PlayerToPlayerIndex[1] = PlayerIndex.Two;
            PlayerToPlayerIndex[2] = PlayerIndex.Three;
            PlayerToPlayerIndex[3] = PlayerIndex.Four;
        }
    }
}
