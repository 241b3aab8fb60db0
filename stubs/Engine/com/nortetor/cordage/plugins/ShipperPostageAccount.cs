// Stand-in for the shipping engine (com.nortetor.*): base of the carrier accounts that hold a postage balance.
using com.nortetor.cordage.model;

namespace com.nortetor.cordage.plugins
{
    public class ShipperPostageAccount : Account
    {
        private readonly ShippingModule _module;
        private string _name;
        private string _username;
        private string _password;
        private readonly string _internalId = System.Guid.NewGuid().ToString("N");

        public ShipperPostageAccount(ShippingModule module)
        {
            _module = module;
        }

        public string getInternalId() => _internalId;
        public virtual ShippingModule getModule() => _module;
        public virtual ShippingModule getShipModule() => _module;
        public virtual string getName() => _name;
        public virtual void setName(string name) => _name = name;
        public virtual string getUsername() => _username;
        public virtual void setUsername(string username) => _username = username;
        public virtual string getPassword() => _password;
        public virtual void setPassword(string password) => _password = password;

        // The state moves to UPDATED only when the carrier answers a balance request; the stand-in reaches none.
        public virtual AccountState getState() => null;
    }
}
