using System;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ReadyShipper.Cordage;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// Base of the carrier account models: wraps one engine account, holds the values every
    /// account shows (alias, id, password, balance) and removes or activates the account in its
    /// carrier's module. Subclasses copy their own values in and write them back in Save.
    /// </summary>
    public abstract class NativeShipperAccount<T, ModuleT> : PropertyNotifier, INativeShipperAccount
        where T : class, com.nortetor.cordage.Account
        where ModuleT : com.nortetor.cordage.plugins.ShippingModule
    {
        private string _accountAlias;
        private string _accountId;
        private string _password;
        private string _balance;
        private bool _isValidated;

        /// <summary>
        /// Null for a model made without an engine account (as in the designer); Save, Remove and
        /// Activate then do nothing.
        /// </summary>
        public T CordageAccount { get; }

        public abstract BitmapImage Logo { get; }
        public abstract ShipCompanyType Company { get; }

        /// <summary>
        /// The carrier's module, looked up by its type on every use.
        /// </summary>
        protected virtual ModuleT ShipModule => CordageShippingModules.Instance.GetShippingModuleByType<ModuleT>();

        public string InternalId => CordageAccount?.getInternalId();

        public string AccountAlias
        {
            get => _accountAlias;
            set => SetField(ref _accountAlias, value);
        }

        public string AccountId
        {
            get => _accountId;
            set => SetField(ref _accountId, value);
        }

        public string Password
        {
            get => _password;
            set => SetField(ref _password, value);
        }

        public string Balance
        {
            get => _balance;
            set => SetField(ref _balance, value);
        }

        public bool IsValidated
        {
            get => _isValidated;
            set => SetField(ref _isValidated, value);
        }

        /// <summary>
        /// True when the module's active account is this one.
        /// </summary>
        public bool IsActive => CordageAccount != null && Equals(ShipModule?.getActiveAccount(), CordageAccount);

        protected NativeShipperAccount(T cordageAccount)
        {
            CordageAccount = cordageAccount;
        }

        public abstract void Save();

        public void Remove()
        {
            if (CordageAccount == null)
            {
                return;
            }

            ShipModule?.removeAccount(CordageAccount);
        }

        public void Activate()
        {
            if (CordageAccount == null)
            {
                return;
            }

            ShipModule?.setActiveAccount(CordageAccount);
        }

        /// <summary>
        /// Asks the module for the postage balance in the background; Balance takes the answer,
        /// or stays empty when the module gives none.
        /// </summary>
        public void ResetBalance()
        {
            var module = ShipModule;
            if (CordageAccount == null || module == null)
            {
                return;
            }

            Balance = "";
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Balance = module.getPostageBalance(CordageAccount).safeToString();
                }
                catch (Exception e)
                {
                    e.Log(string.Format("Unable to get the postage balance of {0}.\r\n\tReason is {1}", AccountAlias, e.Message));
                }
            });
        }

        public virtual string GetDisplayName()
        {
            return AccountAlias;
        }

        /// <summary>
        /// Lists show an account by its display name.
        /// </summary>
        public override string ToString() => GetDisplayName();
    }
}
