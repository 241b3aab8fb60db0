// Stand-in for the Java runtime for .NET (java.util): Java's hash map (this stand-in happens to keep insertion order).
using System.Collections;
using System.Collections.Generic;

namespace java.util
{
    public class HashMap : Map
    {
        private static readonly object NullKey = new object();

        private readonly Dictionary<object, object> _values = new Dictionary<object, object>();
        private readonly List<object> _keys = new List<object>();

        public HashMap()
        {
        }

        public virtual object put(object key, object value)
        {
            var k = key ?? NullKey;
            if (_values.TryGetValue(k, out var previous))
            {
                _values[k] = value;
                return previous;
            }
            _values.Add(k, value);
            _keys.Add(key);
            return null;
        }

        public virtual object get(object key)
        {
            return _values.TryGetValue(key ?? NullKey, out var value) ? value : null;
        }

        /// <summary>The keys in insertion order, a view of this map.</summary>
        public virtual Set keySet()
        {
            return new KeySet(_keys);
        }

        private sealed class KeySet : Set
        {
            private readonly List<object> _keys;

            public KeySet(List<object> keys)
            {
                _keys = keys;
            }

            public int size()
            {
                return _keys.Count;
            }

            public object[] toArray()
            {
                return _keys.ToArray();
            }

            public IEnumerator GetEnumerator()
            {
                // Adding a new key while walking throws InvalidOperationException here, where Java
                // throws ConcurrentModificationException.
                return _keys.GetEnumerator();
            }
        }
    }
}
