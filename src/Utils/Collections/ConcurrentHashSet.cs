/*
 * Wraps a HashSet behind a recursive reader-writer lock so several threads can share one set. Each
 * query runs its HashSet call inside a read lock and each change inside a write lock, through
 * three helpers that hand the inner set to a delegate and release the lock afterwards. Enumeration
 * and copying read the inner set directly, without the lock. Disposal releases the lock object
 * once, and the finalizer only marks the set disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ReadyShipper.Utils.Collections.ThreadSafety;

namespace ReadyShipper.Utils.Collections
{
	[Serializable]
	[DebuggerDisplay("Count = {Count}")]
	public class ConcurrentHashSet<T> : ICollection<T>, IEnumerable<T>, IEnumerable, ISet<T>, IReadOnlyCollection<T>, IConcurrentCollection, IDisposable
	{
		private readonly HashSet<T> _collection;
		private readonly ReaderWriterLockSlim _locker;
		private object _disposeLocker = new object();
		private bool _isDisposed;

		public ReaderWriterLockSlim Locker => _locker;

		public ConcurrentHashSet()
		{
			_collection = new HashSet<T>();
			// Recursion support lets a thread that already holds the lock call another locking
			// member, for example from inside a delegate given to one of the helpers.
			_locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
		}

		protected TResult LockAndRead<TResult>(Func<HashSet<T>, TResult> func)
		{
			using (var l = new CollectionReadLock(this))
			{
				return func(_collection);
			}
		}

		protected void LockAndWrite(Action<HashSet<T>> action)
		{
			using (var l = new CollectionWriteLock(this))
			{
				action(_collection);
			}
		}

		protected TResult LockAndWriteWithResult<TResult>(Func<HashSet<T>, TResult> actionWithResult)
		{
			using (var l = new CollectionWriteLock(this))
			{
				return actionWithResult(_collection);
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

			// The flag is checked again under the lock so that two concurrent Dispose calls
			// dispose the lock object only once.
			lock (_disposeLocker)
			{
				if (_isDisposed)
					return;

				// When called from the finalizer, disposing is false and the lock object is left
				// alone; only the flag is set.
				if (disposing)
				{
					_locker?.Dispose();
				}

				_isDisposed = true;
			}
		}

		~ConcurrentHashSet()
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
		/// Copies the elements into a new List while the read lock is held, so later changes to the
		/// set do not show up in the returned list.
		/// </summary>
		public List<T> ToImmutableList()
		{
			return LockAndRead(c => c.ToList());
		}

		/// <summary>
		/// Returns false and leaves the set unchanged when an equal item is already present.
		/// </summary>
		public bool Add(T item)
		{
			return LockAndWriteWithResult(c => c.Add(item));
		}

		public bool Remove(T item)
		{
			return LockAndWriteWithResult(c => c.Remove(item));
		}

		public void Clear()
		{
			LockAndWrite(c => c.Clear());
		}

		#region External Lock And Read

		/// <summary>
		/// Reads _collection without taking _locker, so a caller that needs a consistent view can
		/// hold Locker around the enumeration.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return _collection.GetEnumerator();
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			_collection.CopyTo(array, arrayIndex);
		}

		public T[] ToArray()
		{
			return _collection.ToArray();
		}

		#endregion

		#region Explicit interface implementation

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region ISet

		/// <summary>
		/// Both explicit Add forms forward here, so every add goes through the write lock.
		/// </summary>
		bool ISet<T>.Add(T item)
		{
			return Add(item);
		}

		public void UnionWith(IEnumerable<T> other)
		{
			LockAndWrite(c => c.UnionWith(other));
		}

		public void IntersectWith(IEnumerable<T> other)
		{
			LockAndWrite(c => c.IntersectWith(other));
		}

		public void ExceptWith(IEnumerable<T> other)
		{
			LockAndWrite(c => c.ExceptWith(other));
		}

		public void SymmetricExceptWith(IEnumerable<T> other)
		{
			LockAndWrite(c => c.SymmetricExceptWith(other));
		}

		public bool IsSubsetOf(IEnumerable<T> other)
		{
			// The other sequence is enumerated while the read lock is held.
			return LockAndRead(c => c.IsSubsetOf(other));
		}

		public bool IsSupersetOf(IEnumerable<T> other)
		{
			return LockAndRead(c => c.IsSupersetOf(other));
		}

		public bool IsProperSupersetOf(IEnumerable<T> other)
		{
			return LockAndRead(c => c.IsProperSupersetOf(other));
		}

		public bool IsProperSubsetOf(IEnumerable<T> other)
		{
			return LockAndRead(c => c.IsProperSubsetOf(other));
		}

		public bool Overlaps(IEnumerable<T> other)
		{
			return LockAndRead(c => c.Overlaps(other));
		}

		public bool SetEquals(IEnumerable<T> other)
		{
			return LockAndRead(c => c.SetEquals(other));
		}
		#endregion

		#region ICollection<T>

		void ICollection<T>.Add(T item)
		{
			Add(item);
		}

		bool ICollection<T>.IsReadOnly => false;

		#endregion
	}
}
