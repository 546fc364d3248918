using System;
using Utilities;
using Microsoft.Xna.Framework;

namespace GameState
{
    /// <summary>
    /// InfluenceFelder der Player
    /// Bei Absoluten Xkoordinaten kann der Index übergribffen
    /// werden
    /// Immer Relative Koordinaten benutzen
    /// </summary>
    public class InfluenceArea
    {
        /// <summary>
        /// Die x, y grenzen des InfluenceFieldMatrix, welches das ganze Feld darstellt
        /// </summary>
        private int xSize, ySize;
        /// <summary>
        /// InfluenceFieldMatrix die die einzelnen Einflussfelder an jeder
        /// einzelnen Position beschreiben
        /// </summary>
        private InfluenceField[,] influenceFieldMatrix;
        /// <summary>
        /// Steht für die Anzahl der einzelnen Einflussfelder für die
        /// einzelnen Spieler. Also pro Spieler; wieviele Felder hat er unter
        /// Kontrolle.
        /// </summary>
        private int[] influenceAreaCount;

        /// <summary>
        /// Anzahl der Felder bei der der Spieler einen
        /// beherschenden Einfluss hat
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <returns></returns>
        public int Count(Microsoft.Xna.Framework.PlayerIndex playerIndex)
        {
            // Maps the XNA player index to the 0 to 3 array slot used everywhere in this class.
            return influenceAreaCount[PlayerIndexHelper.PlayerIndexToPlayer[playerIndex]];
        }

        /// <summary>
        /// zählt die beherrschten Felder pro Spieler neu
        /// </summary>
        public void UpdateCount()
        {
            // Counts are rebuilt from scratch, so they reflect the matrix only after UpdateCount
            // has been called.
            for (int i = 0; i < 4; i++)
            {
                influenceAreaCount[i] = 0;
            }

            for (int y = 0; y < ySize; y++)
            {
                for (int x = 0; x < xSize; x++)
                {
                    //Den Index des Spielers an der influence Area, welcher den größten Einfluss
                    //an dieser Stelle der InfluenceArea besitzt
                    int index = influenceFieldMatrix[x, y].MostInfluence;
                    if (index != -1)
                    {
                        influenceAreaCount[index]++;
                    }
                }
            }
        }

        #region Konstruktor
        /// <summary>
        /// Für jede Position des Spielfelds wird ein
        /// InfluenceField in der Größe(x,y) angelegt
        /// </summary>
        /// <param name="xSize">horizontale Feldgröße</param>
        /// <param name="ySize">vertikale Feldgröße</param>
        public InfluenceArea(int xSize, int ySize)
        {
            this.xSize = xSize;
            this.ySize = ySize;

            influenceFieldMatrix = new InfluenceField[this.xSize, this.ySize];

            for (int y = 0; y < ySize; y++)
            {
                for (int x = 0; x < xSize; x++)
                {
                    influenceFieldMatrix[x, y] = new InfluenceField();
                }
            }

            influenceAreaCount = new int[4];
        }
        #endregion

        public int XSize
        {
            get { return this.xSize; }
        }

        public int YSize
        {
            get { return this.ySize; }
        }

        public InfluenceField this[Position position]
        {
            get
            {
                return this.influenceFieldMatrix[position.X, position.Y];
            }
        }

        public InfluenceField this[int x, int y]
        {
            get
            {
                return this.influenceFieldMatrix[x, y];
            }
        }

        #region Methoden

        /// <summary>
        /// Fügt einen Einflusspunkt hinzu
        /// und beeinflusst alle umliegenden Felder.
        /// Je größer der Äquivalenzabstand desto kleiner wird der Einfluss
        /// </summary>
        /// <param name="player">Spieler, welcher den Einflusspunkt besitzt (0-3)</param>
        /// <param name="position">Position des Einflusspunkts</param>
        /// <param name="intensity">Stärke des Einflusses - auf das einzelne Feld mit dem Abstand 0 </param>
        /// <param name="range">Bis zu welchem Äquivalenzabstand wird man beeinflusst</param>
        public void AddInfluence(int player, Vector2 position, float intensity, float range)
        {
            //Äquivalenzabstandsbox
            int lx = (int)(position.X - range - 1);
            int ly = (int)(position.Y - range - 1);
            int hx = (int)(position.X + range + 1);
            int hy = (int)(position.Y + range + 1);

            //Bereichfestlegung für die Schleife
            if (lx < 0) lx = 0;
            if (ly < 0) ly = 0;
            // hx and hy are exclusive loop bounds, so clamping to the size keeps the last valid
            // index at size minus one.
            if (hx >= xSize) hx = xSize;
            if (hy >= ySize) hy = ySize;


            for (int y = ly; y < hy; y++)
            {
                for (int x = lx; x < hx; x++)
                {
                    //Abstände von der Position des Einflusspunkts zu allen anderen Feldern
                    float distX = x + 0.5f - position.X;
                    float distY = y + 0.5f - position.Y;
                    //Äquivalenzabstand ausrechnen
                    float distance = (float)Math.Sqrt(distX * distX + distY * distY);
                    //Äquivalenzabstand prüfen
                    if (distance < range)
                    {
                        //Einfluss auf das jeweilige Feld der Influnziertenfeldmatrix
                        float subInfluence = (range - distance) / range;
                        influenceFieldMatrix[x, y].Add(player, intensity * subInfluence);
                    }
                }
            }
        }

        public void Clear()
        {
            for (int y = 0; y < ySize; y++)
            {
                for (int x = 0; x < xSize; x++)
                {
                    influenceFieldMatrix[x, y].Clear();
                }
            }

            // Resets the per-player counts as well, so Count returns 0 until the next UpdateCount.
            for (int i = 0; i < 4; i++)
            {
                influenceAreaCount[i] = 0;
            }
        }

        /// <summary>
        /// A cell is a border if it is owned and any of its up to eight on-map neighbours has a
        /// different owner, unowned neighbours included. Unowned cells are never borders.
        /// </summary>
        public bool IsBorder(int x, int y)
        {
            int index = this[x, y].MostInfluence;
            if (index == -1)
            {
                return false;
            }

            for (int i = x - 1; i <= x + 1; i++)
            {
                for (int j = y - 1; j <= y + 1; j++)
                {
                    if (j >= 0 && j < ySize && i >= 0 && i < xSize)
                    {
                        int neighbourIndex = this[i, j].MostInfluence;

                        if (index != neighbourIndex)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
