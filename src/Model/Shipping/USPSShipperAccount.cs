/*
 * Wraps a backing USPS account as a settings object whose alias, username, password and daily ship
 * time can be edited and written back. From copies these values out of the account.
 * ResetDailyShipTime restores the module's default time, falling back to a fixed time when no
 * module is found. Save writes the values back to the account and sends the ship time to the ship
 * module only when the text parses.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit;
using cordage = com.nortetor.cordage;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Images;
using com.nortetor.cordage.usps;
using ReadyShipper.Constants;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Cordage;
using com.nortetor.cordage.packages.shipment;

namespace ReadyShipper.Model.Shipping
{
    public class USPSShipperAccount : NativeShipperAccount<USPSAccount, USPSShipModule>
    {
        public override BitmapImage Logo 
        {
            get
            {
                return ImageProvider.GetImage(ImageKey.UspsLogo);
            }
        }

        public override ShipCompanyType Company
        {
            get { return ShipCompanyType.Usps; }
        }

        private USPSShipModule _USPSShipModule;
        private USPSShipModule CordageShipModule
        {
            get 
            {
                // The module is looked up lazily and cached once it is non-null; a null result is
                // looked up again on the next read.
                if (_USPSShipModule == null)
                {
                    _USPSShipModule = CordageShippingModules.Instance.GetShippingModuleByType<USPSShipModule>();
                }

                return _USPSShipModule;
            }
        }

        /// <summary>
        /// This is static, so a single list is shared by every instance.
        /// </summary>
        public static List<string> PackageTypes { get; set; }

        string _dailyShipTime;
        public string DailyShipTime
        {
            get
            {
                return _dailyShipTime;
            }
            set
            {
                if (string.Equals(_dailyShipTime, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetField(ref _dailyShipTime, value, "DailyShipTime");
                OnPropertyChanged("DailyShipTime");
            }
        }
        
        public USPSShipperAccount(USPSAccount account) : base(account) { }
        public static USPSShipperAccount From(USPSAccount account)
        {
            var acct = new USPSShipperAccount(account);

            // With a null account, an empty wrapper is returned with nothing copied, and calling
            // Save on it later does nothing.
            if (account != null)
            {
                // Each field falls back separately: a null name uses the account's string form,
                // and a null username becomes the fixed text "USPS".
                acct.AccountAlias = account.getName() ?? account.toString();
                acct.AccountId = account.getUsername() ?? "USPS";
                acct.Password = account.getPassword();
                acct.DailyShipTime = ((DBType)account.getModule().getDailyShipTime()).safeToString();
            }

            return acct;
        }

        internal void ResetDailyShipTime()
        {
            // The ?. makes the whole chain null when the module lookup fails, and 14:00:00 is then
            // used instead.
            DailyShipTime = CordageShipModule?.getDefaultDailyShipTime().safeToString() ?? "14:00:00";
        }

        public override void Save()
        {
            var account = CordageAccount;
            if (account == null)
            {
                return;
            }

            account.setName(AccountAlias);
            account.setUsername(AccountId);
            account.setPassword(Password);

            DateTime shipTime;
            // TryParse uses the current culture; an unparsable value leaves the module's ship time
            // as it was.
            if (DateTime.TryParse(DailyShipTime, out shipTime))
            {
                account.getShipModule().setDailyShipTime(DBTimeOfDay.of(shipTime.Hour, shipTime.Minute, shipTime.Second));
            }
        }
    }
}
