using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameState
{
    /// <summary>
    /// Cursor zur Auswahl von Gebäuden
    /// zeitweise wird der Cursor auch für Einheiten verwendet
    /// </summary>
    public class Cursor
    {
        #region Member
        /// <summary>
        /// Einheitskoordinaten:
        /// Eine Einheit hat die Kantenlänge 1 -> Also 1 on Screen Pint
        /// (Unterschied zu Tile: Eine Einheit hat die Kantenlänge von einer TileSeitenkante)
        /// 
        /// Position der Cursor erste Ecke
        /// 0 -> noch keine Auswahl
        /// 
        /// </summary>
        private Vector2 position;
        /// <summary>
        /// Die Farbe, in welcher der Cursor gezeichnet werden soll
        /// </summary>
        private Color color;
        private string colorName;
        /// <summary>
        /// X-Grenzen der map
        /// </summary>
        private float xSize;
        /// <summary>
        /// Y-Grenzen der map
        /// </summary>
        private float ySize;
        #endregion

        #region Public
        #region Methoden
        #region Properties
        /// <summary>
        /// Position des Cursors im Spielfeld
        /// Richtige Positionierung wird garantiert
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set 
            {
                // The position is clamped to stay just inside the map, so with xSize 32 the
                // largest X is 31.999 and truncating it still yields a valid cell index 31.
                position = value;
                if (position.X < 0)
                {
                    position.X = 0;
                }
                if (position.Y < 0)
                {
                    position.Y = 0;
                }

                if (position.X > xSize - 0.001f)
                {
                    position.X = xSize - 0.001f;
                }
                if (position.Y > ySize - 0.001f)
                {
                    position.Y = ySize - 0.001f;
                }
            }
        }
        /// <summary>
        /// Zeichenfarbe des Cursors
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        public string ColorName
        {
            get { return colorName; }
        }
        #endregion
        #endregion
        #endregion

        #region Konstruktor
        /// <summary>
        /// Cursor
        /// </summary>
        /// <param name="position">Positon des TopLeftCorners in Worldkoordinaten</param>
        /// <param name="color">Farbe des Cursors</param>
        /// <param name="colorName">Name der Farbe des Cursors</param>
        /// <param name="xSize">x-Größe des Spielfelds in Worldkoordinaten</param>
        /// <param name="ySize">y-Größe des Spielfelds in Worldkoordinaten</param>
        public Cursor(Vector2 position, Color color, string colorName, float xSize, float ySize)
        {
            // The constructor does not clamp, so the initial position is used as given.
            this.position = position;
            this.color = color;
            this.xSize = xSize;
            this.ySize = ySize;
            this.colorName = colorName;
        }   
        #endregion

    }
}
