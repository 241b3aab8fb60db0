/*
 * Drives the Updater<string> save queue through RecordingUpdater, which turns each requested save
 * into a log line such as "update:x" and touches no real data. Tests queue requests with Request,
 * close a target's batch with Flush, SaveImmediately or SaveAllImmediately, and then read the log,
 * usually through RunUntilIdle, which queues a marker target "end" and collects every line logged
 * before its save. Most tests call Start before asserting on saves, and each using block ends its
 * test with StopAndWait through Dispose. Calls that might block run on Task.Run with a timeout, so
 * a hang fails the test instead of stalling the run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ReadyShipper.Enumerators;
using ReadyShipper.Utils.Updater;
using Xunit;

namespace Shipping.Tests
{
    /// <summary>
    /// The background save queue (Updater, behind OrderUpdater and PackagingUpdater), run through
    /// a subclass that records what it is asked to save. Its quiet time is a minute, so a batch
    /// only closes when a test closes it as SaveImmediately does.
    /// </summary>
    public class UpdaterTests
    {
        // Job: changes to one order are gathered and saved once when the batch closes.
        [Fact]
        public void Requests_ForOneTarget_AreSavedOnceWhenTheBatchCloses()
        {
            using (var updater = new RecordingUpdater())
            {
                updater.Start();
                updater.Request("x", UpdaterAction.Update);
                updater.Request("x", UpdaterAction.Update);
                updater.Request("x", UpdaterAction.Update);

                // SaveImmediately runs on another task with a five-second limit, so a call that
                // never returns fails the assertion instead of blocking the test; the three Update
                // requests must yield exactly one log line.
                Assert.True(Task.Run(() => updater.SaveImmediately("x")).Wait(5000));

                Assert.Equal(new[] { "update:x" }, updater.RunUntilIdle());
            }
        }

        /// <summary>
        /// Each row lists the actions requested in one batch and the single log line expected; for
        /// "Add Update Delete" nothing runs, so string.Join over the empty list gives the empty
        /// string.
        /// </summary>
        [Theory]
        [InlineData("Update Delete", "delete:x")]
        [InlineData("Update Add", "add:x")]
        [InlineData("Add Update Delete", "")]
        public void OneBatch_RunsOneAction_DeleteBeforeAddBeforeUpdate_AndAddWithDeleteRunsNothing(string actions, string expected)
        {
            using (var updater = new RecordingUpdater())
            {
                updater.Start();
                foreach (var action in actions.Split(' '))
                {
                    // Enum.Parse maps each word, such as "Delete", to the UpdaterAction member of
                    // that name; a word with no such member throws.
                    updater.Request("x", (UpdaterAction)Enum.Parse(typeof(UpdaterAction), action));
                }

                updater.Flush("x");

                Assert.Equal(expected, string.Join(" ", updater.RunUntilIdle()));
            }
        }

        [Fact]
        public void Request_AfterTheTargetWasSaved_StartsANewBatch()
        {
            using (var updater = new RecordingUpdater())
            {
                updater.Start();
                updater.Request("x", UpdaterAction.Update);
                updater.Flush("x");
                // Draining here makes sure the first batch was saved before the second request, so
                // the Delete lands in a fresh batch and is not merged with the Update.
                updater.RunUntilIdle();

                updater.Request("x", UpdaterAction.Delete);
                updater.Flush("x");

                Assert.Equal(new[] { "delete:x" }, updater.RunUntilIdle());
            }
        }

        [Fact]
        public void Requests_ClosedWhileTheTargetStillWaitsInTheQueue_AreKeptForALaterSave()
        {
            using (var updater = new RecordingUpdater())
            {
                // The worker is not started yet, so x stays queued after this Flush; the Delete
                // then opens a second batch, which the next Flush closes while x still waits.
                updater.Request("x", UpdaterAction.Update);
                updater.Flush("x");
                updater.Request("x", UpdaterAction.Delete);
                Assert.True(Task.Run(() => updater.Flush("x")).Wait(5000), "Closing the batch did not return.");

                // Once the worker starts, the first batch is saved alone; the second batch is
                // expected only after x is flushed again.
                updater.Start();
                Assert.Equal("update:x", updater.Next());
                updater.Flush("x");

                Assert.Equal(new[] { "delete:x" }, updater.RunUntilIdle());
            }
        }

        [Fact]
        public void FailingSave_IsLogged_AndLaterSavesStillRun()
        {
            using (var updater = new RecordingUpdater())
            {
                updater.Start();
                // Record logs "add:fail" before throwing, so the entry appears even though the
                // save fails, and the marker save in RunUntilIdle then shows the worker still
                // runs.
                updater.Request("fail", UpdaterAction.Add);

                Assert.True(Task.Run(() => updater.SaveImmediately("fail")).Wait(5000));

                Assert.Equal(new[] { "add:fail" }, updater.RunUntilIdle());
            }
        }

        // Job: on exit every pending change is saved before the program closes.
        [Fact]
        public void SaveAllImmediately_ThenStopAndWait_SavesEveryPendingTarget()
        {
            // No using block here, because the test calls StopAndWait itself and then checks the
            // log and Count.
            var updater = new RecordingUpdater();
            updater.Start();
            updater.Request("a", UpdaterAction.Update);
            updater.Request("b", UpdaterAction.Delete);

            Assert.True(Task.Run(() => updater.SaveAllImmediately()).Wait(5000));
            updater.StopAndWait();

            // The two targets may be saved in either order, so the log is sorted before it is
            // compared.
            Assert.Equal(new[] { "delete:b", "update:a" }, updater.Log.OrderBy(p => p));
            Assert.Equal(0, updater.Count);
        }

        [Fact]
        public void BatchClosingAfterShutdownBegan_IsDroppedWithoutError()
        {
            using (var updater = new RecordingUpdater())
            {
                // CompleteAdding closes the queue before any batch is flushed and the worker is
                // never started; the test asserts that flushing then queues nothing and raises no
                // exception.
                updater.CompleteAdding();
                updater.Request("x", UpdaterAction.Update);

                updater.Flush("x");

                Assert.Equal(0, updater.Count);
                Assert.False(updater.IsInQueue("x"));
            }
        }

        [Fact]
        public void CancelSaving_DropsTheTargetsPendingBatch()
        {
            using (var updater = new RecordingUpdater())
            {
                updater.Start();
                updater.Request("x", UpdaterAction.Update);

                // Cancelling comes before the Flush, and the assertion expects that Flush to queue
                // nothing, so only the end marker is saved and the collected list is empty.
                updater.CancelSaving("x");
                updater.Flush("x");

                Assert.Empty(updater.RunUntilIdle());
            }
        }

        [Fact]
        public void ClosingABatch_WhileItsSavingIsCancelled_DoesNotHang()
        {
            using (var updater = new RecordingUpdater())
            {
                updater.Start();
                var stop = false;
                // One task cancels x in a tight loop while another opens and closes 2000 batches
                // for x, so the two calls interleave over and over; Volatile.Read and
                // Volatile.Write make the stop flag visible across threads.
                var cancelling = Task.Run(() => { while (!Volatile.Read(ref stop)) updater.CancelSaving("x"); });
                var closing = Task.Run(() =>
                {
                    for (var i = 0; i < 2000; i++)
                    {
                        updater.Request("x", UpdaterAction.Update);
                        updater.Flush("x");
                    }
                });

                // The ten-second limit turns a deadlock between closing and cancelling into a test
                // failure.
                Assert.True(closing.Wait(10000), "Closing a batch and cancelling it deadlocked.");
                Volatile.Write(ref stop, true);
                Assert.True(cancelling.Wait(5000));
            }
        }

        // The worker signals an entry and disposes it while the saving thread may only begin to wait.
        [Fact]
        public void ProcessingEvent_DisposedWhileItsWaiterStarts_DoesNotThrow()
        {
            for (var i = 0; i < 5000; i++)
            {
                var processed = new ProcessingEvent();
                var waiter = Task.Run(() => processed.WaitOne());
                // SpinWait(i % 200) varies the delay from 0 to 199 spins, so across the 5000
                // rounds the signal and the Dispose land at different points relative to the
                // waiter's WaitOne.
                Thread.SpinWait(i % 200);
                processed.SetAndWaitForUserHandling();
                processed.Dispose();

                Assert.True(waiter.Wait(5000));
            }
        }

        /// <summary>
        /// Updater&lt;string&gt; subclass whose CreateTarget, UpdateTarget and DeleteTarget only
        /// record "action:target" in Log, so tests can read what the worker saved.
        /// </summary>
        private sealed class RecordingUpdater : Updater<string>, IDisposable
        {
            /// <summary>
            /// A BlockingCollection lets Next wait for an entry that the worker thread adds.
            /// </summary>
            public readonly BlockingCollection<string> Log = new BlockingCollection<string>();

            public RecordingUpdater()
                : base(60000)
            {
            }

            public void Request(string target, UpdaterAction action)
            {
                Update(target, action);
            }

            /// <summary>
            /// Closes the target's batch now, as SaveImmediately and SaveAllImmediately do first.
            /// </summary>
            public void Flush(string target)
            {
                // Only a target found in _subjectsWithDelay has its pair passed to
                // RaiseOnCompletedEvent; for any other target Flush does nothing.
                if (_subjectsWithDelay.TryGetValue(target, out var pair))
                {
                    RaiseOnCompletedEvent(pair);
                }
            }

            public string Next()
            {
                // TryTake waits up to 5000 ms; on a timeout the assertion fails with its message
                // instead of returning an empty entry.
                Assert.True(Log.TryTake(out var entry, 5000), "Nothing was saved.");
                return entry;
            }

            /// <summary>
            /// Saves one more target and gives what was saved before it: one worker saves the
            /// queued targets in order.
            /// </summary>
            public List<string> RunUntilIdle()
            {
                // The marker target "end" is queued after every earlier request, so by the time
                // "update:end" is taken the earlier saves are already in the log.
                Request("end", UpdaterAction.Update);
                Flush("end");
                var saved = new List<string>();
                // The loop stops at the marker and leaves it out of the result; if the marker
                // never arrives, Next fails after five seconds.
                for (var entry = Next(); entry != "update:end"; entry = Next())
                {
                    saved.Add(entry);
                }
                return saved;
            }

            public void Dispose()
            {
                // Dispose calls StopAndWait, so each using block ends by stopping the worker.
                StopAndWait();
            }

            protected override void CreateTarget(string target) => Record("add", target);

            protected override void UpdateTarget(string target) => Record("update", target);

            protected override void DeleteTarget(string target) => Record("delete", target);

            private void Record(string action, string target)
            {
                Log.Add(action + ":" + target);
                // The target "fail" throws after it is logged, standing for a save the service
                // refuses in the failure test.
                if (target == "fail")
                {
                    throw new InvalidOperationException("The service refused the save.");
                }
            }
        }
    }
}
