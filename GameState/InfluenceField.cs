namespace GameState
{
    /// <summary>
    /// Holds the influence of up to four players on one map cell.
    /// </summary>
    public class InfluenceField
    {
        #region Methoden
        /// <summary>
        /// Spieler, welcher im InfluenceField den größten
        /// Einfluss besitzt. Wenn -1 dann kein Spieler
        /// vorhanden
        /// </summary>
        public int MostInfluence
        {
            get
            {
                // Starting at 0 means a player needs strictly positive influence to count; on a
                // tie the lower index wins.
                int maxIndex = -1;
                float maxInfluence = 0;

                for (int i = 0; i < 4; i++)
                {
                    if (influence[i] > maxInfluence)
                    {
                        maxIndex = i;
                        maxInfluence = influence[i];
                    }
                }

                return maxIndex;
            }
        }

        public void Clear()
        {
            for (int i = 0; i < 4; i++)
            {
                influence[i] = 0;
            }
        }

        public void Add(int index, float influence)
        {
            // index must be 0 to 3, otherwise the array access throws.
            this.influence[index] += influence;
        }
        #endregion

        #region Member
        /// <summary>
        /// Für die einzelnen Spieler zeichnet es aus
        /// wieviel einzelne Spieler an diesem Feld Einfluss haben
        /// 0 -> kein Einfluss
        /// </summary>
        private float[] influence = new float[4];
        #endregion

        #region Konstruktor
        /// <summary>
        /// nicht wirklich nötig aber sicher ist sicher
        /// </summary>
        public InfluenceField()
        {
        }
        #endregion
    }
}
