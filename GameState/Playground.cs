using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RTSGameParameter;
using Utilities;

namespace GameState
{
    /// <summary>
    /// Playground erstellt einen Playground aus Feldern
    /// </summary>
    public class Playground
    {
        private int xSize;
        private int ySize;
        /// <summary>
        /// Indexed [x, y] with x below XSize and y below YSize; indexers do not check bounds.
        /// </summary>
        private Field[,] fields;

        #region Operatoren

        public Field this[int x, int y]
        {
            get { return fields[x, y]; }
            set { fields[x, y] = value; }
        }

        /// <summary>
        /// Vector2 v: Koordinatenvektor v
        /// </summary>
        /// <param name="v"> Vector2 v </param>
        /// <returns> Feld an der Position des Koordinatenvektors v </returns>
        public Field this[Vector2 v]
        {
            // Coordinates are truncated, so (2.9, 0.5) reads cell (2, 0).
            get { return fields[(int)v.X, (int)v.Y]; }
            set { fields[(int)v.X, (int)v.Y] = value; }
        }

        /// <summary>
        /// Position p: Position p
        /// </summary>
        /// <param name="p"> Position p </param>
        /// <returns> Feld an der Position p </returns>
        public Field this[Position p]
        {
            get { return fields[p.X, p.Y]; }
            set { fields[p.X, p.Y] = value; }
        }

        #endregion

        public int XSize
        {   
            get { return xSize; }
        }

        public int YSize
        {
            get { return ySize; }
        }

        // Wenn sich die Koordinatenpunkte innerhalb unserer Matrix befinden, return true
        public bool IsOnMap(Position position)
        {   
            // Zero-based bounds: a 10 by 8 map accepts x 0 to 9 and y 0 to 7.
            return position.X >= 0 && position.Y >= 0 && position.X < XSize && position.Y < YSize;
        }

        // Entferne Entität aus Array
        public void RemoveEntityFromTheArray(Unit unit)
        {
            // Clears only the cell at the unit's current position, so it must run before that
            // position changes.
            this[unit.Position].Unit = null;
        }

        // Erstelle ein Playground
        public Playground(int xSize, int ySize)
        {
            this.xSize = xSize;
            this.ySize = ySize;

            // Cells start null until the level fills them.
            fields = new Field[this.xSize, this.ySize];
        }
    }
}
