using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// Der BuildMenu Screen
    /// </summary>
    public class ScreenBuildMenu : Screen
    {
        #region Member
        /// <summary>
        /// wurde PopUp gestartet
        /// </summary>
        private bool popUp;
        /// <summary>
        /// beschreibt die Ausbreitung der einzelnen
        /// Gebäude
        /// </summary>
        private float popUpFactor;
        /// <summary>
        /// Die aktuell bestätigte Auswahl
        /// </summary>
        private EntityType? selectedTyp = null;
        #endregion
        #region Methoden

        public EntityType? SelectedTyp
        {
            get
            {
                return this.selectedTyp;
            }
        }

        public bool IsSelected(EntityType entityType)
        {
            if (selectedTyp != null)
            {
                return selectedTyp == entityType;
            }

            return false;
        }

        #region Properties
        /// <summary>
        /// Wenn true dann ist das Menü ganz ausgefahren
        /// anderenfalls ist es noch in Bewegung bzw auf dem
        /// Weg zur ausgefahrenen Position
        /// </summary>
        public bool PopUp
        {
            get { return popUp; }
            set
            {
                // Closing the menu resets both the expansion and the stick deflection, so the next
                // opening starts from the centre with no selection.
                if (!value)
                {
                    popUpFactor = 0;
                    menuPos = new Vector2(0, 0);
                }
                popUp = value;
            }
        }
        /// <summary>
        /// PopUp Richtungen der Einzelnen
        /// Einheiten/Gebäude im Baumenü
        /// </summary>
        private SortedList<EntityType, Vector2> directionVectors = new SortedList<EntityType, Vector2>();
        /// <summary>
        /// PopUp Richtungen der Einzelnen
        /// Einheiten/Gebäude im Baumenü
        /// </summary>
        public SortedList<EntityType, Vector2> DirectionVectors
        {
            get {return this.directionVectors;}
        }

        /// <summary>
        /// Richtungsvektor für die PopUp-Richtung eines
        /// Einheiten/Gebäude im Baumenü
        /// </summary>
        /// <param name="angle">Winkel</param>
        /// <returns>Normierter Richtungsvektor</returns>
        private Vector2 getDirectionVector(int angle)
        {
            // Converts degrees to radians; 60 degrees gives roughly (0.5, 0.866). Angles above 360
            // wrap, so 414 equals 54.
            return new Vector2((float)Math.Cos(angle / 180.0 * Math.PI), (float)Math.Sin(angle / 180.0 * Math.PI));
        }
        #endregion

        #region Gebäude und Einheiten Positionen
        /// <summary>
        /// Postion für die Einheit barrack 
        /// </summary>
        public Vector2 BarrackPosition
        {
            // Scales the unit direction by the pop-up progress, so at factor 0.5 and angle 270 the
            // result is about (0, -0.5).
            get { return popUpFactor * directionVectors[EntityType.Barracks]; }
        }
        /// <summary>
        /// Postion für die Einheit archery
        /// </summary>
        public Vector2 ArcheryPosition
        { get { return popUpFactor * directionVectors[EntityType.Archery]; } }
        /// <summary>
        /// Postion für die Einheit stable
        /// </summary>
        public Vector2 StablePosition
        { get { return popUpFactor * directionVectors[EntityType.Stable]; } }
        /// <summary>
        /// Postion für die Einheit mine
        /// </summary>
        public Vector2 MinePosition
        { get { return popUpFactor * directionVectors[EntityType.Mine]; } }
        /// <summary>
        /// Postion für die Einheit tower
        /// </summary>
        public Vector2 TowerPosition
        { get { return popUpFactor * directionVectors[EntityType.Tower]; } }

        #endregion

        public Vector2 GetEntityPositionFactor(EntityType entityType)
        {
            return popUpFactor * directionVectors[entityType];
        }
        #endregion

        /// <summary>
        /// Menu Position zum Zeichnen!!
        /// </summary>
        private Vector2 menuPos = new Vector2(0, 0);

        /// <summary>
        /// MenuPos wird benötigt für die BauMenü-Auswahl
        /// </summary>
        public Vector2 MenuPos
        {
            get
            {
                // The Y axis is flipped on the way in and out, so the stored value is in the same
                // orientation as the direction vectors while callers use the opposite Y sign.
                return new Vector2(this.menuPos.X, -this.menuPos.Y);
            }

            set
            {
                this.menuPos = new Vector2(value.X, -value.Y);
            }
        }

        /// <summary>
        /// Konstruktor
        /// Richtunsvektoren werden initialisiert
        /// </summary>
        /// <param name="sL"></param>
        /// <param name="name"></param>
        public ScreenBuildMenu(ScreenLogic sL, ScreenName name)
            : base(name, sL)
        {
            //Neue Richtungsvektoren für die einzelnen Einheiten im Baumenü!!!
            directionVectors[EntityType.Archery] = getDirectionVector(0);
            // Later assignments overwrite earlier ones for the same key; only the last five lines
            // decide the final angles: Barrack 270, Archery 342, Mine 54, Tower 126, Stable 198,
            // i.e. 72 degrees apart.
            directionVectors[EntityType.Mine] = getDirectionVector(60);
            directionVectors[EntityType.Tower] = getDirectionVector(120);
            directionVectors[EntityType.Barracks] = getDirectionVector(180);
            directionVectors[EntityType.Stable] = getDirectionVector(270);
            directionVectors[EntityType.Barracks] = getDirectionVector(270);
            directionVectors[EntityType.Archery] = getDirectionVector(342);
            directionVectors[EntityType.Mine] = getDirectionVector(414);
            directionVectors[EntityType.Tower] = getDirectionVector(486);
            directionVectors[EntityType.Stable] = getDirectionVector(558);
        }

        public override void Update(GameTime gameTime)
        {
            //Wenn das Building Menu aufpoppen soll, dann erhöhe den Faktor
            if (popUp && popUpFactor <= 1f)
            {
                // Reaches full expansion after 300 ms of game time, for example 16.7 ms per frame
                // adds about 0.056.
                popUpFactor += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 300f;
                if (popUpFactor > 1f)//Faktor auf 1 begrenzen
                {
                    popUpFactor = 1f;
                }
            }
            EntityType? prevSelectedTyp = selectedTyp;
            //Wenn die Menüauswahl weit genug ausgelenkt ist
            if (menuPos.Length() > 0.5f)
            {
                float bestDot = float.MinValue;
                //Richtungsvektoren durchlaufen
                foreach (KeyValuePair<EntityType, Vector2> pair in directionVectors)
                {
                    //Winkel ausrechnen
                    float dot = Vector2.Dot(menuPos, pair.Value);
                    if (dot > bestDot)
                    {
                        bestDot = dot;
                        selectedTyp = pair.Key;
                    }
                }
            }
            else
            {
                selectedTyp = null;
            }


            // The select sound plays only when the choice changes, including changes to or from
            // null.
            if (prevSelectedTyp != selectedTyp)
            {
                screenLogic.GetSound.Select();
            }
        }

    }
}
