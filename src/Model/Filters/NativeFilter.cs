using System;
using System.Collections.Concurrent;
using System.Linq;

namespace ReadyShipper.Model.Filters
{
    /// <summary>
    /// Local filter: named conditions that an entity must all pass. Putting a condition under a
    /// name already used replaces it; a null condition removes it.
    /// </summary>
    public class NativeFilter<T> : INativeFilter<T>
    {
        private readonly ConcurrentDictionary<string, Func<T, bool>> _conditions = new ConcurrentDictionary<string, Func<T, bool>>();

        public event EventHandler FilterChanged;

        public void Put(string key, Func<T, bool> condition)
        {
            if (condition == null)
            {
                _conditions.TryRemove(key, out _);
            }
            else
            {
                _conditions[key] = condition;
            }

            FilterChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool IsApplied(T entity)
        {
            return _conditions.Values.All(condition => condition(entity));
        }
    }
}
