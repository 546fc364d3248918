/*
 * A cyclic cursor over a list. Increment and Decrement wrap at both ends, and Next and Previous
 * move first, then return the new current element. Add and Remove keep the index on a valid
 * element, or at -1 when the list is empty.
 */
using System.Collections.Generic;

namespace Utilities
{
    public class Selector<T>
    {
        protected List<T> elements;
        protected int index;

        public List<T> Elements
        {
            get { return elements; }
        }

        public void Add(T element)
        {
            elements.Add(element);

            // The first element added to an empty selector becomes current.
            if (index == -1)
                index = 0;
        }

        public void Remove(T element)
        {
            // This local shadows the field and holds the removed element's position.
            int index = elements.IndexOf(element);
            if (index == -1)
                return;

            if (elements.Remove(element))
            {
                if (elements.Count > 0)
                {
                    // Removing an element before the cursor shifts it down so it stays on the same
                    // element: with A, B, C at index 2, removing A leaves index 1, still C.
                    if (index < this.index)
                        this.index--;

                    // Removing the last element while it is current moves the cursor to the new
                    // last element.
                    if (this.index == elements.Count)
                        this.index = elements.Count - 1;
                }
                else
                {
                    this.index = -1;
                }
            }
        }

        public int Index
        {
            set { index = value; }
            get { return index; }
        }

        public T Current
        {
            get { return elements[index]; }
        }

        public void Decrement()
        {
            index--;

            // With three elements, decrementing from 0 wraps to 2.
            if (index < 0)
                index = elements.Count - 1;
        }

        public T Previous
        {
            get
            {
                // Reading this property moves the cursor.
                Decrement();
                return Current;
            }
        }

        public void Increment()
        {
            index++;

            if (index == elements.Count)
                index = 0;
        }

        public T Next
        {
            get
            {
                Increment();
                return Current;
            }
        }

        public Selector()
        {
            this.elements = new List<T>();
            this.index = -1;
        }

        public Selector(List<T> elements)
        {
            this.elements = elements;
            // An empty starting list gives index -1, matching the parameterless constructor.
            if (elements.Count > 0)
                index = 0;
            else
                index = -1;
        }
    }
}
