using System;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Diagnostic.ErrorHandling
{
    /// <summary>
    /// Runs work off the UI thread. A failure is logged and then given to whoever awaits the task.
    /// </summary>
    public class ThreadFactory
    {
        public static ThreadFactory Instance { get; } = new ThreadFactory();

        private ThreadFactory()
        {
        }

        public Task Start(Action action)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    e.Log("Background operation failed.");
                    throw;
                }
            }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }
    }
}
