/*
 * Disposable scopes over an updater's ReaderWriterLockSlim. The constructor enters a read or write
 * lock and Dispose exits it if this thread holds it, so a using block keeps the lock for its body.
 */
using System;
using System.Threading;

namespace ReadyShipper.Utils.Updater.ThreadSafety
{
  public class UpdaterReadLock: IDisposable
  {
    private readonly ReaderWriterLockSlim _locker;
    public UpdaterReadLock(IConcurrentUpdater updater)
    {
      (_locker = updater.Locker).EnterReadLock();
    }

    public void Dispose()
    {
      if (_locker.IsReadLockHeld)
      {
        _locker.ExitReadLock();
      }
    }
  }

  public class UpdaterWriteLock: IDisposable
  {
    private readonly ReaderWriterLockSlim _locker;
    public UpdaterWriteLock(IConcurrentUpdater updater)
    {
      (_locker = updater.Locker).EnterWriteLock();
    }

    public void Dispose()
    {
      if (_locker.IsWriteLockHeld)
      {
        _locker.ExitWriteLock();
      }
    }
  }
}
