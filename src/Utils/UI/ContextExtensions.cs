/*
 * Runs callbacks through a SynchronizationContext when one exists, and directly on the current
 * thread otherwise, so callers need no null check.
 */
using System;
using System.Threading;

namespace ReadyShipper.Utils.UI
{
    public static class ContextExtensions
    {
        public static void SendIfContextExists(this SynchronizationContext context, SendOrPostCallback sendCallBack)
        {
            if (context != null)
            {
                // Send waits for the callback to finish. The state argument passed is null.
                context.Send(sendCallBack, default);
                return;
            }
            sendCallBack(default);
        }

        public static T SendAndGetIfContextExists<T>(this SynchronizationContext context, Func<T> func)
        {
            if (context == null)
            {
                return func();
            }

            var res = default(T);
            // Send is synchronous, so res is assigned before it is returned.
            context.Send(x => res = func(), default);
            return res;
        }

        public static T SendAndGetNotNullIfContextExists<T>(this SynchronizationContext context, Func<T> func)
        {
            // A null result throws ArgumentNullException, with this method recorded as the member
            // name.
            return ValidationHelper.CheckNotNull(context.SendAndGetIfContextExists(func));
        }

        public static void PostIfContextExists(this SynchronizationContext context, SendOrPostCallback postCallBack)
        {
            if (context != null)
            {
                // Post returns at once. With no context, though, the callback runs inline and the
                // caller waits for it.
                context.Post(postCallBack, default);
                return;
            }
            postCallBack(default);
        }

    }
}
