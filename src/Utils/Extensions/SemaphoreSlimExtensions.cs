using System.Threading;

namespace ReadyShipper.Utils.Extensions
{
	public static class SemaphoreSlimExtensions
	{
		/// <summary>
		/// Blocks until the semaphore has been acquired waitCount times, one Wait call at a time. A
		/// count of zero returns at once.
		/// </summary>
		public static void RepeatWait(this SemaphoreSlim semaphore, byte waitCount)
		{
			while (waitCount-- > 0)
			{
				semaphore.Wait();
			}
		}
	}
}
