using ReadyShipper.Utils.Collections.ThreadSafety;
using ReadyShipper.Utils.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace ReadyShipper.Utils.Collections
{
	[Serializable]
	[DebuggerDisplay("Count = {Count}")]
	public partial class ConcurrentBulkObservableCollection<T> :
		IList<T>,
		IReadOnlyList<T>,
		INotifyCollectionChanged,
		IConcurrentCollection,
		ISmartList,
		IList
	{
		/// <summary>
		/// Captured from the constructing thread; CollectionChanged is raised through it, so create
		/// the collection on the UI thread if handlers must run there.
		/// </summary>
		private readonly SynchronizationContext _uiContext;
		private readonly BulkObservableCollection<T> _collection;
		private readonly ReaderWriterLockSlim _locker;

		private object _disposeLocker = new object();
		private bool _isDisposed;

		public ReaderWriterLockSlim Locker => _locker;

		public bool IsDebounceSupportEnabled
		{
			get { return _collection.IsDebounceSupportEnabled; }
			set { _collection.IsDebounceSupportEnabled = value; }
		}

		readonly object _eventsLocker = new();

		public ConcurrentBulkObservableCollection()
		{
			// Recursion lets a lambda running under the lock call back into this collection on the
			// same thread.
			_locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
			_uiContext = SynchronizationContext.Current;
			_collection = new BulkObservableCollection<T>();
		}

		protected TResult LockAndRead<TResult>(Func<BulkObservableCollection<T>, TResult> func)
		{
			using (var l = new CollectionReadLock(this))
			{
				return func(_collection);
			}
		}

		protected void LockAndWrite(Action<BulkObservableCollection<T>> action)
		{
			using (var l = new CollectionWriteLock(this))
			{
				action(_collection);
			}
		}

		protected TResult LockAndWriteWithResult<TResult>(Func<BulkObservableCollection<T>, TResult> actionWithResult)
		{
			using (var l = new CollectionWriteLock(this))
			{
				return actionWithResult(_collection);
			}
		}

		private void RaiseCollectionChangedEvents(Queue<NotifyCollectionChangedEventArgs> events)
		{
			if (!events.Any())
				return;

			// Serializes raising so events from two concurrent batches are not interleaved; each
			// queue is drained in order.
			lock (_eventsLocker)
			{
				while (events.Any())
				{
					var ev = events.Dequeue();

					_uiContext.SendIfContextExists(_ => CollectionChanged?.Invoke(this, ev));
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;

			// Checked again under the lock so concurrent Dispose calls dispose the lock once; the
			// finalizer path only sets the flag.
			lock (_disposeLocker)
			{
				if (_isDisposed)
					return;

				if (disposing)
				{
					_locker?.Dispose();
				}

				_isDisposed = true;
			}
		}

		~ConcurrentBulkObservableCollection()
		{
			Dispose(false);
		}

		public bool Contains(T item)
		{
			return LockAndRead(c => c.Contains(item));
		}

		public int Count
		{
			get { return LockAndRead(c => c.Count); }
		}

		/// <summary>
		/// Each member locks only for its own call, so IndexOf followed by RemoveAt can see the
		/// list change in between.
		/// </summary>
		public int IndexOf(T item)
		{
			return LockAndRead(c => c.IndexOf(item));
		}

		public void Add(T item)
		{
			LockAndWrite(c => c.Add(item));
		}

		int IList.Add(object value)
		{
			return LockAndWriteWithResult(c => ((IList)c).Add(value));
		}

		public void Insert(int index, T item)
		{
			LockAndWrite(c => c.Insert(index, item));
		}

		public bool Remove(T item)
		{
			return LockAndWriteWithResult(c => c.Remove(item));
		}

		public void RemoveAt(int index)
		{
			LockAndWrite(c => c.RemoveAt(index));
		}

		public void Clear()
		{
			LockAndWrite(c => c.Clear());
		}

		public void Move(int oldIndex, int newIndex)
		{
			LockAndWrite(c => c.Move(oldIndex, newIndex));
		}

		public void IsolateUpdating(Action<BulkObservableCollection<T>> method,
			NotifyCollectionChangedAction action,
			IEnumerable<T> oldItems = null,
			IEnumerable<T> newItems = null)
		{
			// method runs on the inner collection while the write lock is held.
			LockAndWrite(c => c.IsolateUpdating(method, action, oldItems, newItems));
		}

		/// <summary>
		/// Add collection in a singled notification.
		/// </summary>
		/// <param name="collection">Values to add.</param>
		public void AddRange(IEnumerable<T> collection)
		{
			LockAndWrite(c => c.AddRange(collection));
		}

		/// <summary>
		/// Adds unique value in a singled notification.
		/// </summary>
		/// <param name="value">The value to add if it absents.</param>
		public void AddUnique(T value)
		{
			LockAndWrite(c => c.AddUnique(value));
		}

		/// <summary>
		/// Add only unique values from collection in a singled notification.
		/// </summary>
		/// <param name="collection">Values to add if them absent.</param>
		public void AddUniqueRange(IEnumerable<T> collection)
		{
			LockAndWrite(c => c.AddUniqueRange(collection));
		}

		/// <summary>
		/// Deletes collection in a singled notification.
		/// This method preserves order.
		/// </summary>
		/// <param name="collection">Values to remove.</param>
		public void RemoveRange(IEnumerable<T> collection)
		{
			LockAndWrite(c => c.RemoveRange(collection));
		}

		/// <summary>
		/// Replace collection in a singled notification.
		/// </summary>
		/// <param name="oldItems">Values to replace.</param>
		/// <param name="newItems">New values.</param>
		public void ReplaceRange(IEnumerable<T> oldItems, IEnumerable<T> newItems)
		{
			LockAndWrite(c => c.ReplaceRange(oldItems, newItems));
		}

		/// <summary>
		/// Replace unique value in a singled notification.
		/// </summary>
		/// <param name="oldValue">The value to replace if it absents.</param>
		/// <param name="newValue">The new value to add if old value absents.</param>
		public void ReplaceUnique(T oldValue, T newValue)
		{
			LockAndWrite(c => c.ReplaceUnique(oldValue, newValue));
		}

		/// <summary>
		/// Replace unique values in a singled notification.
		/// </summary>
		/// <param name="oldItems">The values to replace that presenting in collection.</param>
		/// <param name="newItems">The new values to add if old values were presenting.</param>
		public void ReplaceUniqueRange(IEnumerable<T> oldItems, IEnumerable<T> newItems)
		{
			LockAndWrite(c => c.ReplaceUniqueRange(oldItems, newItems));
		}

		/// <summary>
		/// Remove item from tail.
		/// </summary>
		/// <param name="count">The number of elements by which the length should be reduced.</param>
		public void ReduceLength(int count)
		{
			LockAndWrite(c => c.ReduceLength(count));
		}

		/// <summary>
		/// Removes all elements from collection.
		/// </summary>
		/// <param name="atOnce">Is the collection should be removed  in a singled notification.</param>
		public void RemoveAll(bool atOnce = true)
		{
			LockAndWrite(c => c.RemoveAll(atOnce));
		}

		/// <summary>
		/// Removes all existing elements and adds new value.
		/// </summary>
		/// <param name="value">The value to replace.</param>
		public void ResetTo(T value)
		{
			LockAndWrite(c => c.ResetTo(value));
		}

		/// <summary>
		/// Removes all existing elements and adds new sequence of values.
		/// </summary>
		/// <param name="values">The values to replace.</param>
		public void ResetTo(IEnumerable<T> values)
		{
			LockAndWrite(c => c.ResetTo(values));
		}

		public T this[int index]
		{
			// Get and set lock separately, so reading and then writing an index is not atomic.
			get => LockAndRead(c => c[index]);
			set => LockAndWrite(c => c[index] = value);
		}

		/// <summary>
		/// Enumeration, CopyTo and ToArray take no lock; callers hold Locker around them.
		/// </summary>
		public IEnumerator<T> GetEnumerator() => _collection.GetEnumerator();

		public void CopyTo(T[] array, int arrayIndex)
		{
			_collection.CopyTo(array, arrayIndex);
		}

		public T[] ToArray()
		{
			return _collection.ToArray();
		}

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public event ItemPropertyChangedEventHandler<T> ItemPropertyChanged
		{
			// Subscribing under the write lock keeps it from racing with a write to the inner
			// collection.
			add { LockAndWrite(c => c.ItemPropertyChanged += value); }
			remove { LockAndWrite(c => c.ItemPropertyChanged -= value); }
		}

		public event ItemSourceChangedEventHandler<T> ItemSourceChanged
		{
			add { LockAndWrite(c => c.ItemSourceChanged += value); }
			remove { LockAndWrite(c => c.ItemSourceChanged -= value); }
		}

		#region Explicit interface implementation

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		void IList.Remove(object value)
		{
			// The cast throws InvalidCastException for another type, and throws for null when T is
			// a value type.
			Remove((T)value);
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set
			{
				this[index] = (T)value;
			}
		}
		void IList.Insert(int index, object value)
		{
			this.Insert(index, (T)value);
		}

		bool ICollection<T>.IsReadOnly => false;

		bool IList.IsReadOnly => false;

		bool IList.IsFixedSize => false;

		bool IList.Contains(object value)
		{
			return Contains((T)value);
		}

		object ICollection.SyncRoot
		{
			// Throws instead of returning an object; synchronize through Locker.
			get { throw new NotSupportedException($"{nameof(ConcurrentBulkObservableCollection<T>)} doesn't need external synchronization"); }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			// array must be a T[]; any other array type throws InvalidCastException.
			CopyTo((T[])array, index);
		}

		int IList.IndexOf(object value) => IndexOf((T)value);

		#endregion

		#region Extensions

		public bool Any()
		{
			return LockAndRead(c => c.Any());
		}

		/// <summary>
		/// Returns a copy made under the read lock.
		/// </summary>
		public List<T> ToList() => LockAndRead(c => c.ToList());

		public List<TResult> ToList<TResult>(Func<T, TResult> selector)
		{
			// selector runs under the read lock, so it must not wait on another thread that is
			// writing to this collection.
			return LockAndRead(c => c.Select(selector).ToList());
		}

		public List<T> ToRestrictedList(Func<IEnumerable<T>, IEnumerable<T>> restriction)
		{
			return LockAndRead(c => restriction(c).ToList());
		}

		public List<T> ToRestrictedList(Func<T, bool> restriction)
		{
			return LockAndRead(c => c.Where(restriction).ToList());
		}

		void ISmartList.AddRange(IList list)
		{
			// Cast is lazy, so elements are converted inside the lock and a non-T element throws
			// partway through the add.
			AddRange(list.Cast<T>());
		}

		void ISmartList.AddUniqueRange(IList list)
		{
			AddUniqueRange(list.Cast<T>());
		}

		void ISmartList.RemoveRange(IList list)
		{
			RemoveRange(list.Cast<T>());
		}

		void ISmartList.ReplaceRange(IList oldItems, IList newItems)
		{
			ReplaceRange(oldItems.Cast<T>(), newItems.Cast<T>());
		}

		void ISmartList.ReplaceUniqueRange(IList oldItems, IList newItems)
		{
			ReplaceUniqueRange(oldItems.Cast<T>(), newItems.Cast<T>());
		}

		#endregion
	}
}
