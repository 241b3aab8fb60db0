using System;
using System.Threading;

namespace ReadyShipper.Utils
{
    /// <summary>
    /// Performs actions with some retries. 
    /// Usefull when call to service is failing for some reason and 
    /// we can repeat the call later after timeout.
    /// </summary>
    /// <typeparam name="T">Type of method's returned object.</typeparam>
    /// <typeparam name="E">Type of exception to catch.</typeparam>
    public class Repeater<T, E> where E : Exception
    {
        public const byte DEFAULT_MAX_TIME_OUT_IN_SECONDS = 120;

        private readonly Func<T> _method;

        /// <summary>
        /// Null means the setting was not given. The default timeout of 120 seconds fits in a byte.
        /// </summary>
        private byte? _retries;
        private byte? _maxTimeOutInSeconds;
        private CancellationTokenSource _cancelSource;

        private Action<int> _attemptFailed;

        public Repeater(Func<T> method)
        {
            _method = method;
        }

        /// <summary>
        /// Each setter returns this so calls can be chained.
        /// </summary>
        public Repeater<T, E> SetRetries(byte? retries)
        {
            _retries = retries;
            return this;
        }

        public Repeater<T, E> SetMaxTimeOut(byte? maxTimeOutInSeconds)
        {
            _maxTimeOutInSeconds = maxTimeOutInSeconds;
            return this;
        }

        public Repeater<T, E> SetCancelSource(CancellationTokenSource cancelSource)
        {
            _cancelSource = cancelSource;
            return this;
        }

        public Repeater<T, E> SetAttemptFailedEvent(Action<int> attemptFailed)
        {
            _attemptFailed = attemptFailed;
            return this;
        }

        /// <summary>
        /// Calls the method until it returns or the retries run out. After each failure caught as E
        /// it waits, twice as long each time from one second up to the maximum timeout; the last
        /// failure is thrown. A cancel during the wait ends the run with the default value.
        /// </summary>
        public T Run()
        {
            var timeOutInSeconds = 1;
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    return _method();
                }
                catch (E) when (attempt < (_retries ?? 0))
                {
                    _attemptFailed?.Invoke(timeOutInSeconds);
                    Sleep(timeOutInSeconds);
                    if (_cancelSource?.IsCancellationRequested == true)
                    {
                        return default(T);
                    }

                    timeOutInSeconds = Math.Min(timeOutInSeconds * 2, _maxTimeOutInSeconds ?? DEFAULT_MAX_TIME_OUT_IN_SECONDS);
                }
            }
        }

        /// <summary>
        /// Blocks the calling thread. Seconds become milliseconds, so 120 waits 120000 ms. Virtual,
        /// so a subclass can replace the wait.
        /// </summary>
        protected virtual void Sleep(int timeOutInSeconds)
        {
            Thread.Sleep(1000 * timeOutInSeconds);
        }
    }
}
