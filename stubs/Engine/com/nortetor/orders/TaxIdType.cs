// Stand-in for the shipping engine (com.nortetor.*): a kind of tax id (code and description).
namespace com.nortetor.orders
{
    public class TaxIdType
    {
        public readonly string description;

        public TaxIdType(string code, string description)
        {
            this.description = description;
        }

        public override string ToString() => description;
    }
}
