/*
 * Exposes the ReaderWriterLockSlim that coordinates threads working with an updater.
 */
namespace ReadyShipper.Utils.Updater.ThreadSafety
{
    public interface IConcurrentUpdater
    {
        System.Threading.ReaderWriterLockSlim Locker { get; }
    }
}
