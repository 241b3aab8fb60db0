// Stand-in for the shipping engine (com.nortetor.*): ship options of a box (e.g. the payments accepted for COD).
namespace com.nortetor.orders.box
{
    public static class OrderBoxShipOptions
    {
        /// <summary>A kind of payment accepted for cash on delivery.</summary>
        public sealed class CodAcceptablePayment
        {
            private readonly string _name;

            private CodAcceptablePayment(string name)
            {
                _name = name;
            }

            public string name() => _name;

            public override string ToString() => _name;
        }
    }
}
