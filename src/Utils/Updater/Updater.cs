/*
 * Debounces save requests per target and carries them out on one background worker. Update files
 * an action in the target's SubjectPair. When the pair delivers its buffered actions,
 * NotificationsReceivedEventHandler turns them into a ProcessingEntry in a blocking queue, and the
 * worker started by Start takes entries one by one and calls DeleteTarget, CreateTarget or
 * UpdateTarget. SaveImmediately and SaveAllImmediately complete pending pairs and block until
 * queued entries signal their ProcessedEvent. A recursive reader-writer lock guards queue checks
 * and pair removal, and StopAndWait ends the worker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Subjects;

using ReadyShipper.Enumerators;
using ReadyShipper.Utils.Updater.ThreadSafety;

namespace ReadyShipper.Utils.Updater
{
  public abstract class Updater<T>: IUpdater, IConcurrentUpdater
  {
    /// <summary>
    /// Targets still collecting actions, with one pair per target.
    /// </summary>
    protected readonly ConcurrentDictionary<T, SubjectPair<T>> _subjectsWithDelay = new ConcurrentDictionary<T, SubjectPair<T>>();
    /// <summary>
    /// Entries handed to the worker, each carrying the actions buffered for its target.
    /// </summary>
    protected readonly BlockingCollection<ProcessingEntry<T>> _processingEntries = new BlockingCollection<ProcessingEntry<T>>();

    private readonly TimeSpan _interval;
    private readonly bool _bufferUntilInactive;

    /// <summary>
    /// While set, notifications for a target are queued directly instead of being re-buffered
    /// behind an entry for the same target.
    /// </summary>
    private bool _immediateProcessing;

    private Task _task;
    private CancellationTokenSource _cancellationTokenSource;

    protected abstract void CreateTarget(T target);
    protected abstract void UpdateTarget(T target);
    protected abstract void DeleteTarget(T target);

    /// <summary>
    /// True while an entry for the value is still in the processing queue.
    /// </summary>
    protected virtual bool IsProcessing(T value)
    {
      return LockAndRead(x => x._processingEntries.Any(p => p.Target.Equals(value)));
    }

    public virtual bool IsInQueue(T value)
    {
      return LockAndRead(x => (x._subjectsWithDelay.ContainsKey(value) || IsProcessing(value)));
    }

    /// <summary>
    /// Sum of pending pairs and queued entries, read without taking the lock.
    /// </summary>
    public virtual int Count
    {
      get { return _subjectsWithDelay.Count + _processingEntries.Count; }
    }

    public ReaderWriterLockSlim Locker { get; }

    public Updater(int interval, bool bufferUntilInactive = true)
    {
      _interval = TimeSpan.FromMilliseconds(interval);
      _bufferUntilInactive = bufferUntilInactive;

      // Recursion is required. NotificationsReceivedEventHandler calls IsProcessing and
      // StopObservation while it holds the write lock, and IsInQueue takes the read lock a second
      // time through IsProcessing.
      Locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    }

    /// <summary>
    /// Completes every pending pair, then waits for each queue entry present at that moment.
    /// callBack runs once per finished entry. A cancelled token stops the loop or the wait early.
    /// </summary>
    public virtual void SaveAllImmediately(CancellationTokenSource tokenSource = null, Action callBack = null)
    {
      _immediateProcessing = true;

      // Keys are copied first so the loop is unaffected by pairs removed from the dictionary while
      // it runs.
      foreach (T key in _subjectsWithDelay.Keys.ToList())
      {
        if (tokenSource?.IsCancellationRequested == true)
        {
          break;
        }

        if (_subjectsWithDelay.TryGetValue(key, out var pair))
        {
          RaiseOnCompletedEvent(pair);
        }
      }

      if (tokenSource?.IsCancellationRequested == true)
      {
        return;
      }

      List<Task> tasks;
      using (new UpdaterReadLock(this))
      {
        tasks = _processingEntries.Select(p =>
        {
          var localEvent = p.ProcessedEvent;
          return Task.Factory.StartNew(() =>
          {
            localEvent.WaitOne();
            callBack?.Invoke();
          });
        }).ToList();
      }

      try
      {
        // Without a token, a new token that is never cancelled is used, so the wait lasts until
        // every entry is processed. Cancellation ends the wait without an error.
        Task.WaitAll(tasks.ToArray(), tokenSource?.Token ?? new CancellationTokenSource().Token);
      }
      catch (OperationCanceledException ex)
      {
      }

      _immediateProcessing = false;
    }

    /// <summary>
    /// Same flush for a single value, with no cancellation: it blocks until every queued entry for
    /// that value has been processed.
    /// </summary>
    public virtual void SaveImmediately(T value)
    {
      if (_subjectsWithDelay.TryGetValue(value, out var pair))
      {
        RaiseOnCompletedEvent(pair);
      }

      List<Task> tasks;
      using (new UpdaterReadLock(this))
      {
        tasks = _processingEntries
          .Where(item => item.Target.Equals(value))
          .Select(p =>
          {
            var localEvent = p.ProcessedEvent;
            return Task.Factory.StartNew(() =>
            {
              localEvent.WaitOne();
            });
          })
          .ToList();
      }

      Task.WaitAll(tasks.ToArray());
    }

    protected virtual void RaiseOnCompletedEvent(SubjectPair<T> pair)
    {
      // Cheap check before taking locks. It is repeated inside the lock because another thread may
      // dispose the pair in between.
      if (pair.IsDied)
      {
        return;
      }

      // The write lock is taken before the pair lock, in the same order as the notification handler.
      using (new UpdaterWriteLock(this))
      lock (pair)
      {
        if (pair.IsDied)
        {
          return;
        }

        pair.Subject?.OnCompleted();
      }
    }

    public virtual void CancelSaving(T value)
    {
      StopObservation(value);
    }

    /// <summary>
    /// Removes and disposes the target's pair, so a later Update creates a fresh one.
    /// </summary>
    protected virtual void StopObservation(T value)
    {
      using (new UpdaterWriteLock(this))
      {
        if (_subjectsWithDelay.TryRemove(value, out var pair))
        {
          DisposePair(pair);
        }
      }
    }

    protected virtual void DisposePair(SubjectPair<T> pair)
    {
      if (pair.IsDied)
      {
        return;
      }
      lock (pair)
      {
        if (pair.IsDied)
        {
          return;
        }

        pair.Dispose();
      }
    }

    /// <summary>
    /// Reuses the target's pending pair if one exists; otherwise the new pair is stored.
    /// </summary>
    protected virtual void Update(T value, UpdaterAction action)
    {
      var pair = _subjectsWithDelay.GetOrAdd(value, new SubjectPair<T>(value));
      RequestUpdate(pair, action);
    }

    /// <summary>
    /// Queues a Delete for the value and blocks until it has been processed.
    /// </summary>
    public void DeleteImmediately(T value)
    {
      Update(value, UpdaterAction.Delete);
      SaveImmediately(value);
    }

    /// <summary>
    /// The handler is removed and then re-added so a pair never calls it twice. The subject handler
    /// is set up with the buffering mode and interval before the action is pushed.
    /// </summary>
    protected virtual void RequestUpdate(SubjectPair<T> pair, UpdaterAction action)
    {
      if (pair.IsDied)
      {
        return;
      }

      lock (pair)
      {
        if (pair.IsDied)
        {
          return;
        }

        pair.NotificationsReceived -= Pair_NotificationsReceived;
        pair.NotificationsReceived += Pair_NotificationsReceived;

        pair.CreateSubjectHandler(_bufferUntilInactive, _interval);

        pair.Subject?.OnNext(action);
      }
    }

    private void Pair_NotificationsReceived(SubjectPair<T> sender, T value, IList<UpdaterAction> buffer)
    {
      NotificationsReceivedEventHandler(value, sender, buffer);
    }

    protected void NotificationsReceivedEventHandler(T value, SubjectPair<T> pair, IList<UpdaterAction> buffer)
    {
      using (new UpdaterWriteLock(this))
      {
        // If the target is still being processed, the buffered actions are fed back into a new
        // pair so they run after the current pass; a flush may have completed this pair's subject.
        if (!_immediateProcessing && IsProcessing(value))
        {
          StopObservation(value);

          foreach (var action in buffer.ToList())
          {
            Update(value, action);
          }

          return;
        }

        // After CompleteAdding the queue accepts nothing new, so the buffered actions are logged
        // and dropped.
        if (!_processingEntries.IsAddingCompleted)
        {
          _processingEntries.Add(new ProcessingEntry<T>(value, buffer));
        }
        else
        {
          Log.Error("Error. Attempt to put new value for uploading on app closing!");
        }

        // The pair is removed whether its actions were queued or dropped, so the next Update for
        // this value starts a new buffer.
        StopObservation(value);
      }
    }

    protected TResult LockAndRead<TResult>(Func<Updater<T>, TResult> func)
    {
      using (new UpdaterReadLock(this))
      {
        return func(this);
      }
    }

    /// <summary>
    /// Worker loop. It runs until the queue is completed and empty, or until the token is
    /// cancelled.
    /// </summary>
    private void DoStart(CancellationTokenSource cancelSource)
    {
      Log.Info($"Updater {this} started.");
      while (!_processingEntries.IsCompleted)
      {
        try
        {
          // Blocks with no timeout. It returns false once adding is completed and nothing is left,
          // and throws when the token is cancelled.
          if (!_processingEntries.TryTake(out var entry, -1, cancelSource.Token))
          {
            break;
          }
          try
          {
            // Add and Delete in one buffer cancel out; for example, [Add, Update, Delete] calls
            // nothing. The finally block still signals waiters.
            if (entry.Actions.Contains(UpdaterAction.Add) && entry.Actions.Contains(UpdaterAction.Delete))
            {
              continue;
            }

            // Delete takes precedence over Add, and Add over Update: [Update, Delete] deletes and
            // [Add, Update] creates.
            if (entry.Actions.Contains(UpdaterAction.Delete))
            {
              DeleteTarget(entry.Target);
            }
            else if (entry.Actions.Contains(UpdaterAction.Add))
            {
              CreateTarget(entry.Target);
            }
            else if (entry.Actions.Contains(UpdaterAction.Update))
            {
              UpdateTarget(entry.Target);
            }
          }
          catch (Exception e)
          {
            // A failed save must not end the worker, or every later save would wait forever.
            e.Log($"Updater {this} failed to save {entry.Target}.");
          }
          finally
          {
            // Signalled in every case, so threads waiting in SaveImmediately or SaveAllImmediately
            // are released.
            entry.ProcessedEvent.SetAndWaitForUserHandling();
            entry.ProcessedEvent.Dispose();
          }
        }
        catch (OperationCanceledException e)
        {
          break;
        }
      }
      Log.Info($"Updater {this} ended.");
    }

    /// <summary>
    /// The lambda reads the token source field, which is assigned before the task is started.
    /// </summary>
    public void Start()
    {
      _cancellationTokenSource = new CancellationTokenSource();
      _task = Task.Factory.StartNew(
        () => DoStart(_cancellationTokenSource),
        CancellationToken.None,
        TaskCreationOptions.LongRunning,
        TaskScheduler.Default);
    }

    public void CompleteAdding()
    {
      _processingEntries.CompleteAdding();
    }

    /// <summary>
    /// Adding is completed first so nothing new can be queued. Cancelling then interrupts a worker
    /// blocked in TryTake, and Wait blocks until the worker task returns.
    /// </summary>
    public virtual void StopAndWait()
    {
      CompleteAdding();
      _cancellationTokenSource?.Cancel();
      _task?.Wait();
    }
  }
}
