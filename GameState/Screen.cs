using System;
using Microsoft.Xna.Framework;

namespace GameState
{
    /// <summary>
    /// Basisklasse für einen Screen(Game ist auch nur ein Screen!)
    /// </summary>
    public abstract class Screen : IComparable
    {
        #region Member
        /// <summary>
        /// Soll der Screen geupdatet werden
        /// ja -> true, nein ->false
        /// </summary>
        protected bool active;
        /// <summary>
        /// Soll der Screen gezeichnet werden
        /// ja -> true, nein -> false
        /// </summary>
        protected bool visible;

        /// <summary>
        /// Zeichenreihenfolge des Screens
        /// höhere Layer werden zuerst angezeigt
        /// </summary>
        protected int layer;

        /// <summary>
        /// Name des des Screens
        /// </summary>
        protected ScreenName screenName;
        /// <summary>
        /// Referenz auf ScreenLogic
        /// </summary>
        protected ScreenLogic screenLogic;

        /// <summary>
        /// Screen position in pixels, (0,0) unless a subclass sets it.
        /// </summary>
        protected Vector2 position = new Vector2(0,0);
        #endregion

        #region Methoden
        #region Public
        /// <summary>
        /// Für Animationen und ähnliches
        /// wird jeden Frame aufgerufen
        /// </summary>
        /// <param name="gameTime"> </param>
        public abstract void Update(GameTime gameTime);
        #endregion

        #region Properties
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        public int Layer
        {
            get { return layer; }
            set { layer = value; }
        }
        public ScreenName ScreenName
        {
            get { return screenName; }
            set { screenName = value; }
        }
        public ScreenLogic ScreenLogic
        {
            get { return screenLogic; }
        }
        #endregion
        #endregion

        public Screen(ScreenName screenName, ScreenLogic screenLogic)
        {
            this.ScreenName = screenName;
            // The screen registers itself before screenLogic is stored, so AddScreen sees a screen
            // whose ScreenLogic property still returns null.
            screenLogic.AddScreen(this);
            this.screenLogic = screenLogic;

            //Wenn es sich um das Hauptmenü handelt
            if (screenName == ScreenName.MainMenu)
            {
                this.active = true;
                this.visible = true;
            }
            else //Sonst alle Screens ausser Hauptmenü aus
            {
                this.active = false;
                this.visible = false;
            }
        }

        /// <summary>
        /// Sorts by descending layer: a higher layer compares as smaller and comes first.
        /// Non-screens and equal layers compare as 0.
        /// </summary>
        public int CompareTo(object o)
        {
            if (o is Screen)
            {
                if (((Screen)o).Layer > layer)
                {
                    return 1;
                }
                else if (((Screen)o).Layer < layer)
                {
                    return -1;
                }
            }

            return 0;
        }
    }
}
