/*
 * Holds one part of Level12's settings: its player count, grid dimensions, and the size label,
 * name and description text.
 */
using System;
using GameState;
using RTSGameParameter;
using Microsoft.Xna.Framework;

namespace LevelDefs
{
    public partial class Level12
    {
        static int player = 4;
        static int sizeX = 105;
        static int sizeY = 65;
        public static String Size = "Large";
        public static String Name = "The Labyrinth";
        public static String Info = "All ways lead to Rome.\nOr to the Enemy?\n80% influence will win.";
    }
}
