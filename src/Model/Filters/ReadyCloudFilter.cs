using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ReadyShipper.Model.Filters
{
    /// <summary>
    /// Query sent to the online service with each page request: named filter values, the search
    /// text (as "q") and one sort key. Values put with Put take effect on ApplyChanges; the search
    /// text and the sorting take effect at once.
    /// </summary>
    public class ReadyCloudFilter : IReadyCloudFilter
    {
        private const string QueryKey = "q";

        private readonly object _locker = new object();
        private readonly Dictionary<string, string> _filters = new Dictionary<string, string>();
        private bool _isChanged;

        public event EventHandler FilterChanged;
        public event EventHandler SortingChanged;

        /// <summary>
        /// A copy of the current values, so readers on other threads never see it change.
        /// </summary>
        public IReadOnlyDictionary<string, string> Filters
        {
            get
            {
                lock (_locker)
                {
                    return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>(_filters));
                }
            }
        }

        public string Q
        {
            get
            {
                lock (_locker)
                {
                    return _filters.TryGetValue(QueryKey, out var value) ? value : null;
                }
            }
            set
            {
                Put(QueryKey, string.IsNullOrEmpty(value) ? null : value);
                ApplyChanges();
            }
        }

        public string SortMemberPath { get; private set; }

        public bool IsDescendingDirection { get; private set; }

        /// <summary>
        /// The service's ordering form: the sort path, led by "-" when descending.
        /// </summary>
        public string OrderByKey => SortMemberPath == null ? null : (IsDescendingDirection ? "-" : string.Empty) + SortMemberPath;

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public ReadyCloudFilter Put(string key, string value)
        {
            lock (_locker)
            {
                _filters.TryGetValue(key, out var oldValue);
                if (oldValue == value)
                {
                    return this;
                }

                if (value == null)
                {
                    _filters.Remove(key);
                }
                else
                {
                    _filters[key] = value;
                }

                _isChanged = true;
            }

            return this;
        }

        /// <summary>
        /// Raises FilterChanged once if any value changed since the last call.
        /// </summary>
        public void ApplyChanges()
        {
            lock (_locker)
            {
                if (!_isChanged)
                {
                    return;
                }

                _isChanged = false;
            }

            FilterChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ApplySorting(string sortMemberPath, bool isDescendingDirection)
        {
            if (SortMemberPath == sortMemberPath && IsDescendingDirection == isDescendingDirection)
            {
                return;
            }

            SortMemberPath = sortMemberPath;
            IsDescendingDirection = isDescendingDirection;
            SortingChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveSorting()
        {
            if (SortMemberPath == null)
            {
                return;
            }

            SortMemberPath = null;
            IsDescendingDirection = false;
            SortingChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
