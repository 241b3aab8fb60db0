using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using com.nortetor.cordage.endicia;
using ReadyShipper.Constants;
using ReadyShipper.Utils.Images;

namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// Account model for Endicia: alias, username and password of the engine account, written
    /// back in Save, plus the postage purchase choice.
    /// </summary>
    public class EndiciaShipperAccount : NativeShipperPostageAccount<EndiciaAccount, EndiciaShipModule>
    {
        private string _buyPostageAmount;
        private string _buyPostageRequestFeedback;

        public override BitmapImage Logo => ImageProvider.GetImage(ImageKey.EndiciaSmallLogo);

        public override ShipCompanyType Company => ShipCompanyType.Endicia;

        /// <summary>
        /// Queried from the engine on every read.
        /// </summary>
        public List<string> BuyPostageAmounts =>
            App.ReadyShipperApplication.CoreShipService.getEndiciaModule().getPostagePurchaseAmounts().ToList();

        public string BuyPostageAmount
        {
            get { return _buyPostageAmount; }
            set
            {
                if (string.Equals(_buyPostageAmount, value, StringComparison.Ordinal))
                {
                    return;
                }

                _buyPostageAmount = value;
                OnPropertyChanged(nameof(BuyPostageAmount));
            }
        }

        public string BuyPostageRequestFeedback
        {
            get { return _buyPostageRequestFeedback; }
            set
            {
                if (string.Equals(_buyPostageRequestFeedback, value, StringComparison.Ordinal))
                {
                    return;
                }

                _buyPostageRequestFeedback = value;
                OnPropertyChanged(nameof(BuyPostageRequestFeedback));
            }
        }

        public EndiciaShipperAccount(EndiciaAccount account) : base(account)
        {
        }

        /// <summary>
        /// Copies the engine account into a new model and checks its login once. The first
        /// purchase amount is preselected. A change of username or password afterwards saves and
        /// checks the login again.
        /// </summary>
        public static implicit operator EndiciaShipperAccount(EndiciaAccount account)
        {
            var acct = new EndiciaShipperAccount(account);
            acct.AccountAlias = account?.getName() ?? "Endicia";

            if (account != null)
            {
                acct.AccountId = account.getUsername();
                acct.Password = account.getPassword();
                acct.VerifyAccount(a => acct.IsAccountVerified(a, acct.AccountId, acct.Password));
            }

            acct.BuyPostageAmount = acct.BuyPostageAmounts.FirstOrDefault();

            acct.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName != nameof(AccountId) && e.PropertyName != nameof(Password))
                {
                    return;
                }

                acct.Save();
                acct.VerifyAccount(a => acct.IsAccountVerified(a, acct.AccountId, acct.Password));
            };

            return acct;
        }

        /// <summary>
        /// Writes alias and login back to the engine account; with no account this does nothing.
        /// </summary>
        public override void Save()
        {
            if (CordageAccount == null)
            {
                return;
            }

            CordageAccount.setName(AccountAlias);
            CordageAccount.setUsername(AccountId);
            CordageAccount.setPassword(Password);
        }
    }
}
