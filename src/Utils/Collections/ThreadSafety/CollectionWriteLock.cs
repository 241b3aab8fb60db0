/*
 * Disposable scopes over a collection's shared ReaderWriterLockSlim: the constructor enters the
 * write or read lock and Dispose exits it, so a using block brackets the access.
 */
using System;
using System.Threading;

namespace ReadyShipper.Utils.Collections.ThreadSafety
{
    public class CollectionWriteLock : IDisposable
    {
        private readonly ReaderWriterLockSlim _locker;

        public CollectionWriteLock(IConcurrentCollection collection)
        {
            this._locker = collection.Locker;
            this._locker.EnterWriteLock();
        }

        public void Dispose()
        {
            // ReaderWriterLockSlim tracks ownership per thread, so dispose once, on the thread
            // that entered.
            this._locker.ExitWriteLock();
        }
    }

    public class CollectionReadLock : IDisposable
    {
        private readonly ReaderWriterLockSlim _locker;

        public CollectionReadLock(IConcurrentCollection collection)
        {
            this._locker = collection.Locker;
            this._locker.EnterReadLock();
        }

        public void Dispose()
        {
            this._locker.ExitReadLock();
        }
    }
}
