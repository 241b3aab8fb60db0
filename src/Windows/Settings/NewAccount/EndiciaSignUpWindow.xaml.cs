/*
 * Collects a new postage-account sign-up form in a WPF window, checks it, turns it into the
 * request objects the sign-up call needs and submits them. The constructor makes the form view
 * model the DataContext and seeds defaults: card payment, billing same as contact, and the first
 * entry of each pick list. On the sign-up click, VerifyFields first pushes every bound field into
 * the model so its validation runs, then checks the address, the confirmations, the billing
 * address, certification and the card number. The first failure stops the chain and leaves a
 * message in _requestFeedBackLabel. Only a fully valid form is mapped into SecuritySettings,
 * OrderAddress and PaymentSettings and handed to DoSignUp.
 */
using ReadyShipper.Model.Shipping;
using ReadyShipper.ViewModels.Settings;
using com.nortetor.orders;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using Diagnostics = System.Diagnostics;

using com.nortetor.cordage.endicia.ws;
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Windows.Settings.NewAccount
{
    /// <summary>
    /// Interaction logic for EndiciaSignUpWindow.xaml
    /// </summary>

    public partial class EndiciaSignUpWindow : Window
    {
        /// <summary>
        /// Holds the form view model that XAML bindings and the code-behind both read; the
        /// ViewModel property returns it, and it is assigned once in the constructor.
        /// </summary>
        public ReadyShipper.ViewModels.Settings.EndiciaSignUpFormViewModel _viewModel;

        /// <summary>
        /// Border brush captured at construction so VerifyPasswords can restore both confirm boxes
        /// after marking them red.
        /// </summary>
        private Brush defaultFieldBorderBrush;

        public ReadyShipper.ViewModels.Settings.EndiciaSignUpFormViewModel ViewModel
        {
            get
            {
                return this._viewModel;
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        public EndiciaSignUpWindow()
        {
            InitializeComponent();

            // The same instance becomes the DataContext and the field, so the bound controls and
            // the code below read and write one form model.
            this.DataContext = _viewModel = new ReadyShipper.ViewModels.Settings.EndiciaSignUpFormViewModel();

            ViewModel.EndiciaSignUpForm.UseCC = true;
            ViewModel.EndiciaSignUpForm.IsSameBillingAddress = true;
            // Indexing [0] needs each list to have at least one entry; an empty list throws here
            // during construction.
            ViewModel.EndiciaSignUpForm.SecurityQuestion = ViewModel.EndiciaSignUpForm.SecurityQuestionsList[0];
            ViewModel.EndiciaSignUpForm.CCType = ViewModel.EndiciaSignUpForm.CCTypes[0];
            ViewModel.EndiciaSignUpForm.CCExpirationMonth = ViewModel.EndiciaSignUpForm.CCExpirationMonthList[0];
            ViewModel.EndiciaSignUpForm.CCExpirationYear = ViewModel.EndiciaSignUpForm.CCExpirationYearList[0];

            // Must run after InitializeComponent, because the named controls exist only once it
            // has loaded the XAML.
            this.defaultFieldBorderBrush = this._passPhraseConfirm.BorderBrush;

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        private void otherPaymentTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the payment-options page through the shell, which starts the default browser;
            // Handled keeps the click from routing further.
            Diagnostics.Process.Start(
                new Diagnostics.ProcessStartInfo("https://account.endicia.com/Notice/PostagePaymentOptions"));
            e.Handled = true;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Launches the hyperlink's absolute target through the shell instead of letting the
            // window navigate.
            Diagnostics.Process.Start(new Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        #region Verify
        /// <summary>
        /// Both borders are reset first so a mismatch fixed since the last attempt stops showing
        /// red. The pass phrase is checked before the password, so only the first mismatch is
        /// reported. A null on either side counts as a mismatch, and string Equals is an exact,
        /// case-sensitive comparison.
        /// </summary>
        private bool VerifyPasswords()
        {
            EndiciaSignUpFormModel securitySettings = this.ViewModel.EndiciaSignUpForm;
            _passPhraseConfirm.BorderBrush = this.defaultFieldBorderBrush;
            _passwordConfirm.BorderBrush = this.defaultFieldBorderBrush;

            if (securitySettings.PassPhrase == null || securitySettings.PassPhraseConfirm == null ||
                !securitySettings.PassPhrase.Equals(securitySettings.PassPhraseConfirm))
            {
                _requestFeedBackLabel.Text = "Pass Phrase confirmation doesn't match.";
                _passPhraseConfirm.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                return false;
            }

            if (securitySettings.Password == null || securitySettings.PasswordConfirm == null ||
                !securitySettings.Password.Equals(securitySettings.PasswordConfirm))
            {
                _requestFeedBackLabel.Text = "Password confirmation doesn't match.";
                _passwordConfirm.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The order matters: GetHasError reflects only the validation from the most recent source
        /// update, so TriggerValidation must run first. Address errors return false without setting
        /// text, and the click handler then supplies its generic message. For example, with every
        /// field valid and the box unticked, the result is the certify message.
        /// </summary>
        private bool VerifyFields()
        {
            this.TriggerValidation();

            if (VerifyAddress() == false ||
                VerifyPasswords() == false)
            {
                return false;
            }

            EndiciaSignUpFormModel paymentSettings = this.ViewModel.EndiciaSignUpForm;

            // Billing fields are checked only when a separate billing address is chosen; otherwise
            // their contents are ignored.
            if (paymentSettings.IsSameBillingAddress == false &&
                VerifyBillingAddress() == false)
            {
                return false;
            }

            if (paymentSettings.CertifyChecked == false)
            {
                _requestFeedBackLabel.Text = "Certify that you have read and agree with above.";
                return false;
            }

            // The card number's binding error is checked whatever payment type is selected.
            if (Validation.GetHasError(_ccNumber) == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads only the error state that binding validation attached to each control, and stops
        /// at the first control in error.
        /// </summary>
        private bool VerifyAddress()
        {
            return (Validation.GetHasError(_addressFirstName) == false &&
                    Validation.GetHasError(_addressLastName) == false &&
                    Validation.GetHasError(_addressAddress) == false &&
                    Validation.GetHasError(_addressCompany) == false &&
                    Validation.GetHasError(_addressCity) == false &&
                    Validation.GetHasError(_addressCountry) == false &&
                    Validation.GetHasError(_addressState) == false &&
                    Validation.GetHasError(_addressPostalCode) == false &&
                    Validation.GetHasError(_addressPhone) == false &&
                    Validation.GetHasError(_addressEmail) == false);
        }

        private bool VerifyBillingAddress()
        {
            return (Validation.GetHasError(_billingAddressAddress) == false &&
                    Validation.GetHasError(_billingAddressCity) == false &&
                    Validation.GetHasError(_billingAddressPostalCode) == false &&
                    Validation.GetHasError(_billingAddressState) == false);
        }

        /// <summary>
        /// UpdateSource writes each control's current text to the model, which runs the binding's
        /// validation even on fields the user never touched. Untouched fields would otherwise carry
        /// no error. Each listed control needs a binding on Text, since GetBindingExpression
        /// returns null otherwise. Billing fields are included only when they are in use.
        /// </summary>
        private void TriggerValidation()
        {
            _addressFirstName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _addressLastName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _addressAddress.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _addressCompany.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _addressCity.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _addressCountry.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _addressState.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _addressPostalCode.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _addressPhone.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _addressEmail.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            _securityQuestionAnswer.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            _ccNumber.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            if (this.ViewModel.EndiciaSignUpForm.IsSameBillingAddress == false)
            {
                _billingAddressAddress.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                _billingAddressCity.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                _billingAddressPostalCode.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                _billingAddressState.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        #endregion

        #region Events

        private void _signUpBtn_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first lets the check below tell whether VerifyFields left a specific
            // message. An empty label means a validation error without its own text, so the
            // generic message is shown.
            this._requestFeedBackLabel.Text = "";

            if (VerifyFields() == false)
            {
                if (_requestFeedBackLabel.Text.Length == 0)
                {
                    _requestFeedBackLabel.Text = "There are validation errors.";
                }

                return;
            }
            EndiciaSignUpFormModel formSettings = this.ViewModel.EndiciaSignUpForm;
            // The pass phrase, password, chosen security question and answer become the security
            // part of the request.
            EndiciaUserSignUpRequest.SecuritySettings securitySettings =
                new EndiciaUserSignUpRequest.SecuritySettings(formSettings.PassPhrase,
                                                              formSettings.Password,
                                                              formSettings.SecurityQuestion,
                                                              formSettings.Answer);

            OrderAddress contactAddress = new OrderAddress();
            OrderAddress billingAddress = new OrderAddress();
            contactAddress.setNameFirst(DBString.of(formSettings.FirstName));
            contactAddress.setNameLast(DBString.of(formSettings.LastName));
            contactAddress.setCompany(DBString.of(formSettings.Company));
            contactAddress.setAddress1(DBString.of(formSettings.Address1));
            contactAddress.setAddressApt(DBString.of(formSettings.Address2));
            contactAddress.setCountryString(DBString.of(formSettings.Country));
            contactAddress.setCity(DBString.of(formSettings.City));
            contactAddress.setStateByAbbreviation(DBString.of(formSettings.State));
            contactAddress.setZip(DBString.of(formSettings.PostalCode));
            contactAddress.setEmail(DBString.of(formSettings.Email));
            contactAddress.setPhone(DBString.of(formSettings.Phone));
            if (formSettings.IsSameBillingAddress == false) // IF true -- Endicia will use address provided for new account
            {
                billingAddress.setAddress1(DBString.of(formSettings.BillingAddress1));
                billingAddress.setCity(DBString.of(formSettings.BillingCity));
                billingAddress.setStateByAbbreviation(DBString.of(formSettings.BillingState));
                billingAddress.setZip(DBString.of(formSettings.BillingPostalCode));
            }
            else
            {
                // Billing becomes the same object as the contact address, so the request carries
                // the contact details as billing; the empty OrderAddress created above is
                // discarded.
                billingAddress = contactAddress;
            }
            // UseCC selects CREDIT_CARD, otherwise CHECKING_ACCOUNT; card and bank fields are both
            // passed to PaymentSettings either way.
            EndiciaUserSignUpRequest.PaymentType paymentType = formSettings.UseCC == true ? EndiciaUserSignUpRequest.PaymentType.CREDIT_CARD : EndiciaUserSignUpRequest.PaymentType.CHECKING_ACCOUNT;
            // The card type is found by the description text chosen in the form and cast to
            // CreditCardType.
            EndiciaUserSignUpRequest.CreditCardType type = (EndiciaUserSignUpRequest.CreditCardType)EndiciaUserSignUpRequest.CreditCardType.values.getByDescription(DBString.of(formSettings.CCType));

            // The billing type is TP only for a free bundle account and null otherwise.
            EndiciaUserSignUpRequest.PaymentSettings paymentSettings =
                new EndiciaUserSignUpRequest.PaymentSettings(formSettings.CCNumber,
                                                             type,
                                                             formSettings.CCExpirationMonth,
                                                             formSettings.CCExpirationYear,
                                                             billingAddress,
                                                             paymentType,
                                                             formSettings.AccountNumber,
                                                             formSettings.RoutingNumber,
                                                             formSettings.FreeBundleAccount ? EndiciaUserSignUpRequest.BillingType.TP : null);
            paymentSettings.setContractId("<ENDICIA_CONTRACT_ID>");

            // The form path always submits with TestEnv false.
            DoSignUp(contactAddress, securitySettings, paymentSettings, false, formSettings.PassPhrase);
        }

        /// <summary>
        /// Shows the loading indicator, then calls signUp on the calling thread. A non-empty
        /// account number opens a modal confirmation and then closes this window; an empty number
        /// leaves the window open without any message. The service's own exception shows its
        /// message, any other exception shows a generic message, and the indicator is hidden on
        /// every path that returns normally.
        /// </summary>
        public void DoSignUp(OrderAddress contactAddress, EndiciaUserSignUpRequest.SecuritySettings securitySettings,
                                EndiciaUserSignUpRequest.PaymentSettings paymentSettings, bool TestEnv, string userPassPhrase)
        {
            this.SetLoadingIndicatorVisibility(true);
            try
            {
                DBString accountNumber = EndiciaService.signUp(contactAddress, securitySettings, paymentSettings, TestEnv);
                this.SetLoadingIndicatorVisibility(false);

                if (accountNumber.isNotEmpty())
                {
                    // The object initializer sets AccountNumber on the confirmation model the new
                    // view model already holds.
                    EndiciaSignUpSuccess endiciaPaymentAccountCreationFinish = new EndiciaSignUpSuccess(new EndiciaSignUpConfirmationViewModel { EndiciaSignUpConfirmationModel = { AccountNumber = accountNumber.ToString() }});
                    endiciaPaymentAccountCreationFinish.ShowDialog();

                    // Runs only after the confirmation dialog is dismissed, because ShowDialog
                    // blocks until then.
                    this.Close();
                }
            }
            catch (com.nortetor.cordage.endicia.EndiciaException ee)
            {
                this._requestFeedBackLabel.Text = ee.getMessage();
            }
            catch (Exception)
            {
                this._requestFeedBackLabel.Text = "Failed to complete Sign Up request. Verify that all fields are correct.";
            }
            this.SetLoadingIndicatorVisibility(false);
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        private void SetLoadingIndicatorVisibility(bool show)
        {
            // Hidden, not Collapsed, so the indicator keeps its layout space and the form does not
            // shift.
            _loadingIndicator.Visibility = show == true ? Visibility.Visible : Visibility.Hidden;
        }

    }
}
