/*
 * Wraps a Dictionary and announces changes: adding, removing and clearing raise CollectionChanged
 * with KeyValuePair items plus PropertyChanged for Keys, Values and Count, while replacing the
 * value of an existing key through the indexer raises only ValueChanged with that key. Reads,
 * lookups and enumeration go straight to the inner dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Utils.Collections
{
    public class ObservableDictionary<TKey, TValue> : PropertyNotifier, INotifyCollectionChanged, IDictionary<TKey, TValue>
    {
        #region Private Member Variables

        private Dictionary<TKey, TValue> _dic = new Dictionary<TKey, TValue>();

        #endregion

        #region Public Properties

        public TValue this[TKey key]
        {
            get
            {
                // Reading an absent key throws KeyNotFoundException from the inner dictionary.
                return _dic[key];
            }
            set
            {
                // Setting an absent key adds it through Add, raising its notifications.
                // Assigning an equal value raises nothing.
                if (!_dic.TryGetValue(key, out TValue current))
                {
                    Add(key, value);
                    return;
                }
                if (Equals(current, value)) return;
                _dic[key] = value;
                // No CollectionChanged or Count notification follows, since the key set and count
                // are unchanged.
                this.ValueChanged?.Invoke(key);
            }
        }

        public int Count => _dic.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// Keys and Values are the inner dictionary's live collections.
        /// </summary>
        public ICollection<TKey> Keys => _dic.Keys;

        public ICollection<TValue> Values => _dic.Values;

        #endregion

        #region Public Events

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event Action<TKey> ValueChanged;

        #endregion

        #region Public Methods

        public void Add(KeyValuePair<TKey, TValue> pair)
        {
            // A duplicate key makes Dictionary.Add throw before any event is raised.
            _dic.Add(pair.Key, pair.Value);

            CollectionChanged?.Invoke(this,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, pair));

            // Property notifications follow the collection event, so listeners of either see the
            // dictionary already updated.
            this.OnPropertyChanged(nameof(Keys));
            this.OnPropertyChanged(nameof(Values));
            this.OnPropertyChanged(nameof(Count));
        }

        public void Add(TKey key, TValue value)
        {
            _dic.Add(key, value);

            CollectionChanged?.Invoke(this,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                    new KeyValuePair<TKey, TValue>(key, value)));

            this.OnPropertyChanged(nameof(Keys));
            this.OnPropertyChanged(nameof(Values));
            this.OnPropertyChanged(nameof(Count));
        }

        public void Clear()
        {
            // The pairs are copied before clearing so the single Remove event can list them; an
            // empty dictionary still raises the event, with an empty list, and the three property
            // notifications.
            var removed = this._dic.ToList();

            this._dic.Clear();

            CollectionChanged?.Invoke(this,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                    removed));

            this.OnPropertyChanged(nameof(Keys));
            this.OnPropertyChanged(nameof(Values));
            this.OnPropertyChanged(nameof(Count));
        }

        public bool Contains(KeyValuePair<TKey, TValue> pair)
        {
            return _dic.Contains(pair);
        }

        public bool ContainsKey(TKey key)
        {
            return _dic.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Copies through a temporary list, so the destination must have room for Count pairs
            // from arrayIndex.
            _dic.ToList().CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _dic.GetEnumerator();
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return Remove(item.Key);
        }

        public bool Remove(TKey key)
        {
            // The value is read before removal so the Remove event can report the full pair; a
            // missing key leaves removed at its default and raises nothing.
            _dic.TryGetValue(key, out TValue removed);

            var result = _dic.Remove(key);

            if (result)
            {
                CollectionChanged?.Invoke(this,
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                        new KeyValuePair<TKey, TValue>(key, removed)));

                this.OnPropertyChanged(nameof(Keys));
                this.OnPropertyChanged(nameof(Values));
                this.OnPropertyChanged(nameof(Count));
            }

            return result;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _dic.TryGetValue(key, out value);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The non-generic enumerator is the same dictionary enumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _dic.GetEnumerator();
        }

        #endregion
    }
}
