using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using RTSGameParameter;

namespace GameState
{
    /// <summary>
    /// One map cell with its terrain, its occupants and its fog-of-war state.
    /// </summary>
    public class Field
    {
        #region Enum
        public enum FieldType
        {
            Free,
            Wall,
            Building,
            Water
        }
        #endregion

        #region Member
        private FieldType fieldType;
        private FieldSurfaceType fieldSurfaceType;
        /// <summary>
        /// Aktueller Einheiten-Inhabitant
        /// nur einer auf einem Feld
        /// </summary>
        private Unit unit;
        /// <summary>
        /// Aktueller Gebäude-Inhabitant
        /// nur einer auf einem Feld
        /// Bei mehreren muss sich das eine teilen oder dieses wird nur referenziert
        /// </summary>
        private Building building;
        /// <summary>
        /// Fog-Of-War Zustand des Feldes
        /// </summary>
        private Boolean fogOfWar;
        #endregion
        #region Properties
        public Boolean FogOfWar
        {
            get { return fogOfWar; }
            set { fogOfWar = value; }
        }
        public Building Building
        {
            get { return this.building; }
            set { this.building = value; }
        }
        public Unit Unit
        {
            get { return this.unit; }
            set { this.unit = value; }
        }
        public Boolean IsFree
        {
            // A cell is free only on free terrain with no unit; a building reference alone does
            // not block it.
            get { return this.fieldType == FieldType.Free && this.unit == null; }
        }
        public FieldType Type
        {
            get { return fieldType; }
            set { fieldType = value; }
        }
        public FieldSurfaceType Surface
        {
            get { return fieldSurfaceType; }
            set { fieldSurfaceType = value; }
        }
        public Boolean Blood
        {
            get
            {
                return blood;
            }

            set
            {
                blood = value;
            }
        }

        #endregion
        #region Konstruktor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Field()
        {
            // New fields are free, without surface and without blood.
            fieldType = FieldType.Free;
            fieldSurfaceType = FieldSurfaceType.NoGround;
            blood = false;
        }
        #endregion
        private bool blood;
    }
}
