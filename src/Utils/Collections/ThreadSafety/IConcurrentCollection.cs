/*
 * Exposes the ReaderWriterLockSlim that coordinates reads and writes on a collection.
 */
namespace ReadyShipper.Utils.Collections.ThreadSafety
{
    public interface IConcurrentCollection
    {
        System.Threading.ReaderWriterLockSlim Locker { get; }
    }
}
