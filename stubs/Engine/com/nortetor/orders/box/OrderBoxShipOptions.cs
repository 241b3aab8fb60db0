// Stand-in for the shipping engine (com.nortetor.*): ship options of a box (e.g. the payments accepted for COD).
namespace com.nortetor.orders.box
{
    public static class OrderBoxShipOptions
    {
        /// <summary>A kind of payment accepted for cash on delivery; they come from the carrier, so the stand-in has none.</summary>
        public sealed class CodAcceptablePayment
        {
            private CodAcceptablePayment()
            {
            }
        }
    }
}
