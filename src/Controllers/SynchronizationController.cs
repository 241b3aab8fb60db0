/*
 * Runs a one-shot timer. Each time it fires, it raises Synchronizing, downloads again every
 * buffered order that is neither skipped nor dirty, and raises Synchronized. It then re-arms
 * itself only if no stop is outstanding. One counter, changed under one lock, decides whether the
 * timer runs, so every StopSynchronizer needs a later matching StartSynchronizer.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils.Collections;
using Timer = System.Timers.Timer;

namespace ReadyShipper.Controllers
{
    /// <summary>
    /// Keeps the buffered orders in step with the online service: every interval it downloads
    /// them again, skipping orders with unsaved changes and orders a running job has asked to
    /// skip. Stop and Start calls nest, so runs that overlap each pause it in turn; it starts
    /// stopped.
    /// </summary>
    public class SynchronizationController
    {
        private readonly Timer _timer;
        private readonly ConcurrentHashSet<long> _skippedIds = new ConcurrentHashSet<long>();
        private readonly object _locker = new object();
        /// <summary>
        /// Starts at 1 so a new controller stays idle. E.g. Stop then Start twice goes 1→2→1→0, and
        /// only the last Start starts the timer.
        /// </summary>
        private int _stopCount = 1;

        public event Action Synchronizing;
        public event Action Synchronized;

        public SynchronizationController(double interval = 60000)
        {
            // With AutoReset off, each Start gives one Elapsed, so a slow run never overlaps the
            // next; Timer_Elapsed re-arms the timer in its finally block.
            _timer = new Timer(interval) { AutoReset = false };
            _timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// Milliseconds between two runs.
        /// </summary>
        public double Interval
        {
            get => _timer.Interval;
            set => _timer.Interval = value;
        }

        public void StartSynchronizer()
        {
            lock (_locker)
            {
                // The guard keeps extra Start calls from pushing the count below zero; only the
                // call that reaches zero starts the timer.
                if (_stopCount > 0 && --_stopCount == 0)
                {
                    _timer.Start();
                }
            }
        }

        public void StopSynchronizer()
        {
            lock (_locker)
            {
                _stopCount++;
                // Stopping the timer does not end a run already in progress; that run checks the
                // counter between orders and returns early.
                _timer.Stop();
            }
        }

        public void SkipOrder(Order order)
        {
            if (order != null)
            {
                _skippedIds.Add(order.ReadyCloudId);
            }
        }

        public void TrackOrder(Order order)
        {
            if (order != null)
            {
                _skippedIds.Remove(order.ReadyCloudId);
            }
        }

        private async void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Synchronizing?.Invoke();
            try
            {
                await SynchronizeAsync();
            }
            catch (Exception ex)
            {
                ex.Log("Failed to synchronize orders.");
            }
            finally
            {
                Synchronized?.Invoke();
                lock (_locker)
                {
                    // A Stop made during the run leaves the timer off here until the matching
                    // Start.
                    if (_stopCount == 0)
                    {
                        _timer.Start();
                    }
                }
            }
        }

        private async Task SynchronizeAsync()
        {
            var orders = OrderBuffer.Instance.GetBufferedOrders()
                .Where(order => !_skippedIds.Contains(order.ReadyCloudId) && !(order.CordageOrder?.isOrderDirty() ?? true))
                .ToList();

            foreach (var order in orders)
            {
                // Read without the lock, before each download, so a stop takes effect after at
                // most the current request.
                if (_stopCount > 0)
                {
                    return;
                }

                // No cancellation source is passed, only the maximum retries.
                await OrderController.Instance.GetAsync(order.ReadyCloudId, ReadyCloudApi.MaximumRetries, null);
            }
        }
    }
}
