/*
 * Exercises the debounce subjects and ConcurrentHashSet on real threads and timers. Each test
 * schedules values, then waits on a blocking collection or semaphore for the handler, with Quiet
 * (50 ms) passed to Subscribe as the quiet period and Patience (5 s) as the longest any wait may
 * take before the test fails. The checks are that a burst reaches the handler once, that a batch
 * closing while the handler still runs waits for it, and that parallel adds and removes leave each
 * item once.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.Subjects;
using Xunit;

namespace Shipping.Tests
{
    /// <summary>
    /// The debounce subjects that gather bursts of changes (list synchronisation, grid refresh,
    /// item property changes) and the thread-safe set the selection keeps its ids in.
    /// </summary>
    public class DebounceTests
    {
        private const int Quiet = 50;
        private const int Patience = 5000;

        // Job: a burst of list changes is handed on as one batch once the list is quiet.
        [Fact]
        public void DebounceMultiplySubject_ValuesInABurst_ArriveAsOneBatch()
        {
            using (var subject = new DebounceMultiplySubject<int>())
            {
                var batches = new BlockingCollection<List<int>>();
                // The handler receives all the values of a burst as one list.
                subject.Subscribe(batches.Add, Quiet);

                subject.SchedulePerforming(1);
                subject.SchedulePerforming(2);
                subject.SchedulePerforming(3);

                Assert.True(batches.TryTake(out var batch, Patience));
                Assert.Equal(new[] { 1, 2, 3 }, batch);
            }
        }

        [Fact]
        public void DebounceMultiplySubject_BatchClosingWhileTheHandlerRuns_WaitsAndArrivesAfterIt()
        {
            using (var subject = new DebounceMultiplySubject<int>())
            using (var gate = new ManualResetEventSlim())
            {
                var batches = new BlockingCollection<List<int>>();
                var running = 0;
                var mostAtOnce = 0;
                // The handler for the batch holding 1 blocks on the gate, so 4 is scheduled while
                // it still runs.
                subject.Subscribe(values =>
                {
                    mostAtOnce = System.Math.Max(mostAtOnce, Interlocked.Increment(ref running));
                    batches.Add(values);
                    if (values.Contains(1))
                    {
                        gate.Wait(Patience);
                    }
                    Interlocked.Decrement(ref running);
                }, Quiet);
                var fours = new SemaphoreSlim(0);
                // Observes the raw subject, which sees each value as it passes, before any
                // batching; one release per 4 counts its passes.
                subject.Subject.Subscribe(new Observer<int>(value => { if (value == 4) fours.Release(); }));

                subject.SchedulePerforming(1);
                Assert.True(batches.TryTake(out var first, Patience));
                subject.SchedulePerforming(4);
                // The second batch is put back while the first still runs: 4 passes the subject again.
                Assert.True(fours.Wait(Patience) && fours.Wait(Patience));
                gate.Set();

                Assert.True(batches.TryTake(out var second, Patience));
                Assert.Equal(new[] { 1 }, first);
                Assert.Equal(new[] { 4 }, second);
                // The handler never ran twice at once: the second batch waited for the gate to
                // open.
                Assert.Equal(1, mostAtOnce);
            }
        }

        // Job: many refresh requests for the main grid refresh it once.
        [Fact]
        public void DebounceSubject_BurstOfRequests_RunsTheHandlerOnceWithItsValue()
        {
            using (var subject = new DebounceSubject<string>("grid"))
            {
                var runs = new BlockingCollection<string>();
                subject.Subscribe(runs.Add, Quiet);

                subject.SchedulePerforming();
                subject.SchedulePerforming();
                subject.SchedulePerforming();

                Assert.True(runs.TryTake(out var value, Patience));
                Assert.Equal("grid", value);
                // Waiting four quiet periods (200 ms) with nothing more shows the burst ran the
                // handler only once.
                Assert.False(runs.TryTake(out _, Quiet * 4));
            }
        }

        [Fact]
        public void DebounceSubjectsCollection_PerformsEachDistinctValueOnceForItsBurst()
        {
            var subjects = new DebounceSubjectsCollection<string>();
            var performed = new BlockingCollection<string>();
            subjects.Performed = performed.Add;

            // Weight three times and Height once, all in one burst, must give one run per distinct
            // value.
            subjects.SchedulePerforming("Weight");
            subjects.SchedulePerforming("Weight");
            subjects.SchedulePerforming("Height");
            subjects.SchedulePerforming("Weight");

            Assert.True(performed.TryTake(out var a, Patience));
            Assert.True(performed.TryTake(out var b, Patience));
            // The two runs may come in either order, so they are sorted before comparing.
            Assert.Equal(new[] { "Height", "Weight" }, new[] { a, b }.OrderBy(p => p));
            Assert.False(performed.TryTake(out _, Quiet * 4));
        }

        [Fact]
        public void ConcurrentHashSet_ParallelAddsAndRemoves_KeepEachItemOnce()
        {
            using (var set = new ConcurrentHashSet<long>())
            {
                var added = 0;

                // Each of 0 to 999 is added twice across threads; Add gives true only the first
                // time, so exactly 1000 adds succeed.
                Parallel.For(0, 2000, i =>
                {
                    if (set.Add(i % 1000))
                    {
                        Interlocked.Increment(ref added);
                    }
                });
                // Removing the even ids from 0 to 999 leaves the 500 odd ones.
                Parallel.For(0, 1000, i =>
                {
                    if (i % 2 == 0)
                    {
                        set.Remove(i);
                    }
                });

                Assert.Equal(1000, added);
                Assert.Equal(500, set.Count);
                Assert.True(set.ToImmutableList().All(id => id % 2 == 1));
            }
        }

        /// <summary>
        /// Passes OnNext to a delegate and ignores errors and completion.
        /// </summary>
        private sealed class Observer<T> : System.IObserver<T>
        {
            private readonly System.Action<T> _onNext;

            public Observer(System.Action<T> onNext)
            {
                _onNext = onNext;
            }

            public void OnNext(T value) => _onNext(value);

            public void OnError(System.Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }
    }
}
