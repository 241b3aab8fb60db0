// Stand-in for the shipping engine (com.nortetor.*): a carrier account of any kind, as listed in a ShippingAccountCollection.
namespace com.nortetor.cordage
{
    public interface Account
    {
        /// <summary>The id the engine keeps the account under, made when the account is made.</summary>
        string getInternalId();
    }
}
