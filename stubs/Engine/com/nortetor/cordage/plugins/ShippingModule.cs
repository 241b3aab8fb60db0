// Stand-in for the shipping engine (com.nortetor.*): base of every carrier's shipping module.
using com.nortetor.cordage.orders;
using com.nortetor.cordage.shipping;
using com.nortetor.cordage.tracking;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;

namespace com.nortetor.cordage.plugins
{
    public class ShippingModule
    {
        private readonly java.util.ArrayList _memoryAccounts = new java.util.ArrayList();
        private DBType _dailyShipTime;

        // The accounts are kept in the program's Preferences, so they are saved and read back with
        // the settings file; in memory only while no Preferences are set.
        private java.util.List accounts()
        {
            var preferences = com.nortetor.cordage.config.PreferencesProvider.getPreferences();
            return preferences == null ? _memoryAccounts : preferences.getAccounts("accounts." + GetType().Name, createTemporalAccount);
        }

        public virtual object getActiveAccount()
        {
            var list = accounts();
            return list.size() > 0 ? list.get(0) : null;
        }

        public virtual object createEmptyAccount()
        {
            var account = createTemporalAccount();
            if (account != null)
            {
                accounts().add(account);
            }
            return account;
        }

        // The base module has no account type of its own; carrier modules make theirs.
        public virtual object createTemporalAccount()
        {
            return null;
        }

        public virtual void removeAccount(object account)
        {
            accounts().remove(account);
        }

        /// <summary>The module's accounts, the active one first.</summary>
        public virtual object[] getAccounts()
        {
            return accounts().toArray();
        }

        /// <summary>Makes one of the module's accounts the active one; an account it does not keep is ignored.</summary>
        public virtual void setActiveAccount(object account)
        {
            var list = accounts();
            if (list.remove(account))
            {
                list.add(0, account);
            }
        }

        // Shipping reaches the carrier: nothing is shipped.
        public virtual bool ship(Order order)
        {
            return false;
        }

        // Voiding reaches the carrier: nothing is voided.
        public virtual bool voidShipment(Order order)
        {
            throw new com.nortetor.cordage.voiding.VoidException("The carrier cannot be reached: the label was not voided.");
        }

        public virtual ShipType[] getAllShipTypes()
        {
            return new ShipType[0];
        }

        public virtual ShipType[] getShipTypes(Order order)
        {
            return getAllShipTypes();
        }

        public virtual ShipType[] getShipTypes(DBType shipVia)
        {
            return getAllShipTypes();
        }

        // Rating reaches the carrier: no rate is quoted.
        public virtual Rate[] getRates(Order order)
        {
            return new Rate[0];
        }

        public virtual string[] getPackageTypes(Order order)
        {
            return new string[0];
        }

        public virtual DBType getDailyShipTime()
        {
            return _dailyShipTime;
        }

        /// <summary>The module's name in logs and internal links.</summary>
        public virtual string getDebugName()
        {
            return GetType().Name;
        }

        public virtual void setDailyShipTime(DBType time)
        {
            _dailyShipTime = time;
        }

        // Address validation reaches the carrier: no suggestion is made.
        public virtual OrderAddressValidationResult validateAddress(Order order, OrderAddress address, bool advanced)
        {
            return new OrderAddressValidationResult();
        }

        public virtual ShippingModuleUIProvider getShippingModuleUIProvider()
        {
            return null;
        }

        public virtual ITrackingInformationProvider getTrackingInformationProvider()
        {
            return null;
        }

        public virtual bool hasTrackingWindow()
        {
            return false;
        }

        public virtual bool isEstimatedTransitDaysSupported()
        {
            return false;
        }

        public virtual bool isZplLabelSupported()
        {
            return false;
        }

        public virtual bool hasAnyZplLabel(Order order)
        {
            return false;
        }

        public virtual bool hasZplLabel(OrderBox box)
        {
            return false;
        }

        // Label data comes from the carrier; the stand-in has none.
        public virtual string makeZplLabel(OrderBox box, bool preview)
        {
            return null;
        }

        // Buying postage reaches the carrier: nothing is bought.
        public virtual PurchasePostageResult purchasePostage(object account, DBMoney amount)
        {
            return new PurchasePostageResult(false);
        }

        // The balance comes from the carrier: none is known.
        public virtual DBMoney getPostageBalance(object account)
        {
            return null;
        }
    }
}
