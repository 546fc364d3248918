using System;
using System.Collections.Generic;
using Utilities;

namespace GameState
{
    /// <summary>
    /// Verwaltet die einzelnen Gruppen
    /// Gruppen werden ab 1 fortlaufend angelegt
    /// </summary>
    public class GroupManager
    {
        #region Member
        /// <summary>
        /// Nummer der nächsten anzulegenden Gruppe
        /// </summary>
        private int nextGroup;
        /// <summary>
        /// Der Selector wird zur auswahl der aktuellen Gruppe benutzt
        /// Falls möglich (also aktuell vorhanden)
        /// </summary>
        private Selector<int> selector = new Selector<int>();
        /// <summary>
        /// In der Liste werden die einzelnen GruppenEinträge gespeichert
        /// </summary>
        private SortedList<int, Group> groupEntries = new SortedList<int, Group>();
        public Selector<int> Selector
        {
            get { return this.selector; }
        }
        public SortedList<int, Group> GroupEntries
        {
            get { return this.groupEntries; }
        }
        /// <summary>
        /// Group numbers start at 1 and are never reused, even after removal.
        /// </summary>
        public int CreateGroup()
        {
            selector.Add(nextGroup);
            groupEntries.Add(nextGroup, new Group(nextGroup));
            nextGroup++;
            return nextGroup - 1;
        }
        public void RemoveGroup(int groupNumber)
        {
            // After removal the selector decides which group becomes current; that group is marked
            // selected again.
            selector.Remove(groupNumber);
            groupEntries.Remove(groupNumber);
            //Wenn es noch eine aktuelle Gruppe gibt, dann diese auswählen
            if (CurrentGroup != null)
            {
                CurrentGroup.SetSelection(true);

            }
        }
        /// <summary>
        /// Requires an existing current group, otherwise CurrentGroup is null and the call throws.
        /// </summary>
        public void Select(int groupNumber)
        {
            CurrentGroup.SetSelection(false);
            selector.Index = selector.Elements.IndexOf(groupNumber);
            CurrentGroup.SetSelection(true);
        }
        public void SelectNextGroup()
        {
            if (CurrentGroup != null)
            {
                CurrentGroup.SetSelection(false);
                Selector.Increment();
                CurrentGroup.SetSelection(true);
            }
        }
        public void SelectPreviousGroup()
        {
            if (CurrentGroup != null)
            {
                CurrentGroup.SetSelection(false);
                Selector.Decrement();
                CurrentGroup.SetSelection(true);
            }
        }
        public Group CurrentGroup
        {
            get
            {
                // Index -1 means the selector is empty.
                if (selector.Index == -1)
                {
                    return null;
                }
                return groupEntries[selector.Current];
            }
        }
        public bool HasGroups
        {
            get
            {
                return !(groupEntries.Count == 0);
            }
        }
        #endregion

        #region Konstruktor
        public GroupManager()
        {
            nextGroup = 1;
        }
        #endregion
    }
}
