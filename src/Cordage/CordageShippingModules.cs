using System.Linq;
using com.nortetor.cordage;
using com.nortetor.cordage.insurance.insureshield;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.shipping;
using ReadyShipper.App;

namespace ReadyShipper.Cordage
{
    /// <summary>
    /// The engine's shipping modules as the program reaches them: a carrier's module by its type,
    /// the accounts of all carriers, and shipping or voiding an order through its carrier.
    /// </summary>
    public class CordageShippingModules
    {
        private static CordageShippingModules _instance;

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static CordageShippingModules Instance => _instance ?? (_instance = new CordageShippingModules());

        private CordageShippingModules()
        {
        }

        public InsureShieldModule InsureShieldModule => ReadyShipperApplication.CoreShipService.getInsureShieldModule();

        /// <summary>
        /// The module of that type; null when the program has none.
        /// </summary>
        public TModule GetShippingModuleByType<TModule>() where TModule : ShippingModule
        {
            return ReadyShipperApplication.CoreShipService.getShippingModules().OfType<TModule>().FirstOrDefault();
        }

        /// <summary>
        /// The accounts of every carrier, each module's active account first.
        /// </summary>
        public static ShippingAccountCollection GetShippingAccounts()
        {
            var accounts = new ShippingAccountCollection();
            foreach (var module in ReadyShipperApplication.CoreShipService.getShippingModules())
            {
                accounts.AddRange(module.getAccounts().OfType<Account>());
            }

            return accounts;
        }

        /// <summary>
        /// Ships the order with the module of its ship via; false when it was not shipped.
        /// </summary>
        public static bool Ship(Order order)
        {
            return CoreShipHandler.getShippingModuleForOrder(order).ship(order);
        }

        /// <summary>
        /// Voids the order's labels with the module of its ship via; false when they were not voided.
        /// </summary>
        public bool Void(Order order)
        {
            return CoreShipHandler.getShippingModuleForOrder(order).voidShipment(order);
        }
    }
}
