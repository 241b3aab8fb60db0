// Stand-in for the shipping engine (com.nortetor.*): raised when a request needs payment; the stand-in never raises it.
using System.Collections.Generic;

namespace com.nortetor.cordage.core.@event
{
    public class PaymentRequiredErrorEvent
    {
        private static readonly List<Handler> handlers = new List<Handler>();

        private readonly RequestType requestType;
        private readonly java.lang.Long orderId;

        public PaymentRequiredErrorEvent(RequestType requestType, java.lang.Long orderId)
        {
            this.requestType = requestType;
            this.orderId = orderId;
        }

        public static void register(Handler handler)
        {
            lock (handlers)
            {
                handlers.Add(handler);
            }
        }

        public RequestType getRequestType() => requestType;

        /// <summary>The order the request was for; null when it was for none.</summary>
        public java.lang.Long getOrderId() => orderId;

        public interface Handler
        {
            void handle(PaymentRequiredErrorEvent paymentEvent);
        }
    }
}
