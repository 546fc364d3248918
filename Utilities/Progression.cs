/*
 * Steps forward through a list and stops at its last element instead of wrapping around.
 */
using System;
using System.Collections.Generic;

namespace Utilities
{
    public class Progression<T>
    {
        private List<T> elements;
        private int index;

        public Progression()
        {
            this.elements = new List<T>();
            this.index = 0;
        }

        public Progression(List<T> elements)
        {
            // Keeps the caller's list reference, so later changes to that list are seen here.
            this.elements = elements;
            this.index = 0;
        }

        public List<T> Elements
        {
            get { return elements; }
            set { elements = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public T Current
        {
            // Throws if the list is empty or Index is out of range.
            get { return elements[index]; }
        }

        public T Next
        {
            get
            {
                // Peeks without moving; past the end it returns default(T).
                if (index + 1 < elements.Count)
                    return elements[index + 1];
                else
                    return default(T);
            }
        }

        public void Increment()
        {
            index++;

            // Clamps at the end: with three elements the index goes 0, 1, 2, 2.
            if (index == elements.Count)
                index = elements.Count - 1;
        }
    }
}
