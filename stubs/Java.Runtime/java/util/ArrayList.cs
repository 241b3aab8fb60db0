// Stand-in for the Java runtime for .NET (java.util): Java's array-backed list over a .NET List<object>.
using System.Collections;
using System.Collections.Generic;

namespace java.util
{
    public class ArrayList : List
    {
        private readonly List<object> _items = new List<object>();

        public ArrayList()
        {
        }

        /// <summary>A list of the given elements, in their order (Java's ArrayList(Collection)).</summary>
        public ArrayList(IEnumerable elements)
        {
            foreach (var element in elements)
            {
                _items.Add(element);
            }
        }

        public virtual object get(int index)
        {
            if (index < 0 || index >= _items.Count)
            {
                throw new java.lang.IndexOutOfBoundsException("Index: " + index + ", Size: " + _items.Count);
            }
            return _items[index];
        }

        public virtual int size()
        {
            return _items.Count;
        }

        public virtual bool isEmpty()
        {
            return _items.Count == 0;
        }

        public virtual bool add(object element)
        {
            _items.Add(element);
            return true;
        }

        public virtual void add(int index, object element)
        {
            // An index below 0 or above size() throws ArgumentOutOfRangeException here, where Java
            // throws IndexOutOfBoundsException.
            _items.Insert(index, element);
        }

        public virtual bool remove(object element)
        {
            return _items.Remove(element);
        }

        public virtual int indexOf(object element)
        {
            return _items.IndexOf(element);
        }

        public virtual object[] toArray()
        {
            return _items.ToArray();
        }

        public IEnumerator GetEnumerator()
        {
            // Changing the list during a walk throws InvalidOperationException here, not Java's
            // ConcurrentModificationException.
            return _items.GetEnumerator();
        }
    }
}
