/*
 * Reports a Count and saves everything at once, with an optional cancellation source and
 * completion callback.
 */
using System.Threading;

namespace ReadyShipper.Utils.Updater
{
    public interface IUpdater
    {
        int Count { get; }
        void SaveAllImmediately(CancellationTokenSource tokenSource = null, System.Action callBack = null);
    }
}
