/*
 * One-shot handshake between a waiting thread and a processing thread. WaitOne blocks until
 * SetAndWaitForUserHandling is called. SetAndWaitForUserHandling in turn blocks until the waiter
 * has woken, because the waiter resets the user-callback event before waiting and sets it
 * afterwards. The processed event is never reset, so later WaitOne calls return at once. With no
 * waiter, the user-callback event is already set, so the processor continues immediately. After
 * disposal both calls return without blocking.
 */
using System;
using System.Threading;

namespace ReadyShipper.Utils.Updater
{
    public class ProcessingEvent : IDisposable
    {
        private readonly object _disposeLocker = new object();

        private readonly ManualResetEvent _processedEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent _userCallbackEvent = new ManualResetEvent(true);

        private bool _isDisposed;
        
        public void WaitOne()
        {
            lock (_disposeLocker)
            {
                if (_isDisposed) return;

                _userCallbackEvent.Reset();
            }
            try
            {
                _processedEvent.WaitOne();
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            lock (_disposeLocker)
            {
                if (_isDisposed) return;
                _userCallbackEvent.Set();
            }
        }

        public void SetAndWaitForUserHandling()
        {
            if (_isDisposed) return;

            _processedEvent.Set();
            _userCallbackEvent.WaitOne();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_isDisposed) return;
            lock (_disposeLocker)
            {
                if (_isDisposed) return;
                if (disposing)
                {
                    _processedEvent.Close();
                    _userCallbackEvent.Close();
                }
                _isDisposed = true;
            }
        }

        ~ProcessingEvent()
        {
            Dispose(false);
        }
    }
}
