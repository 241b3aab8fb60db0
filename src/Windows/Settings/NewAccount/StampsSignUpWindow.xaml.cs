/*
 * Collects a new-account sign-up form, validates it and registers the account through the core
 * ship service's Stamps web service. The constructor binds a fresh StampsSignUpFormViewModel and
 * preselects default choices. Clicking sign up clears the feedback label and forces every bound
 * TextBox to push its text so validation runs. It then checks validation errors, the password
 * match and the certify box. Valid input is converted into an OrderAddress, credentials and card
 * settings for DoSignUp. DoSignUp shows any failure in the feedback label; on success it opens the
 * confirmation dialog and then closes this window.
 */
using com.nortetor.cordage.stamps;
using com.nortetor.cordage.stamps.ws;
using com.nortetor.orders;
using ReadyShipper.App;
using ReadyShipper.ViewModels.Settings;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;

namespace ReadyShipper.Windows.Settings.NewAccount {
	/// <summary>
	/// Interaction logic for StampsSignUpWindow.xaml
	/// </summary>
	public partial class StampsSignUpWindow : Window {

		public StampsSignUpFormViewModel _viewModel;

		/// <summary>
		/// Captured from _password in the constructor so that VerifyPasswords can restore
		/// _passwordConfirm's border after it has been turned red.
		/// </summary>
		private Brush defaultFieldBorderBrush;

		public StampsSignUpFormViewModel ViewModel {
			get { return _viewModel; }
		}

		public StampsSignUpWindow() {
			InitializeComponent();
			DataContext = _viewModel = new StampsSignUpFormViewModel();
			// Preselects the first entry of each list, except the second security question, which
			// takes index 1. The lists therefore need at least one entry, and two for security
			// questions, or indexing throws.
			ViewModel.StampsSignUpForm.AccountType = ViewModel.StampsSignUpForm.AccountTypesList[0];
			ViewModel.StampsSignUpForm.SecurityQuestion1 = ViewModel.StampsSignUpForm.SecurityQuestionsList[0];
			ViewModel.StampsSignUpForm.SecurityQuestion2 = ViewModel.StampsSignUpForm.SecurityQuestionsList[1];
			ViewModel.StampsSignUpForm.CCType = ViewModel.StampsSignUpForm.CCTypes[0];
			ViewModel.StampsSignUpForm.CCExpirationMonth = ViewModel.StampsSignUpForm.CCExpirationMonthList[0];
			ViewModel.StampsSignUpForm.CCExpirationYear = ViewModel.StampsSignUpForm.CCExpirationYearList[0];

			this.defaultFieldBorderBrush = this._password.BorderBrush;

			this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
			// Opens the link's absolute URI through Process.Start and marks the event handled.
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			e.Handled = true;
		}

		/// <summary>
		///     Returns true if all the fields are valid, false otherwise
		/// </summary>
		private bool VerifyFields() {
			// This runs first so that the Validation.GetHasError checks below also see errors on
			// fields the user never edited and whose text was never pushed to the source.
			TriggerValidation();

			// The checks short-circuit, so a failing address check skips the password check. Only
			// VerifyPasswords writes a message, so the other failures leave the label empty and
			// the caller falls back to its generic text.
			if (!VerifyAddress() || !VerifyPasswords() || !VerifyPaymentFields()
				|| Validation.GetHasError(_username)) {

				return false;
			}

			// The certify box is only checked once every field check has passed.
			if (!ViewModel.StampsSignUpForm.CertifyChecked) {
				this._requestFeedBackLabel.Text = "Certify that you have read and agree with above.";

				return false;
			}

			return true;
		}

		private bool VerifyPaymentFields() {
			return !Validation.GetHasError(_username) && !Validation.GetHasError(_ccNumber)
						 && !Validation.GetHasError(_ccCardholderName);
		}

		private bool VerifyAddress() {
			return !Validation.GetHasError(_addressFirstName) && !Validation.GetHasError(_addressLastName)
						 && !Validation.GetHasError(_addressAddress) && !Validation.GetHasError(_addressCompany)
						 && !Validation.GetHasError(_addressCity) && !Validation.GetHasError(_addressCountry)
						 && !Validation.GetHasError(_addressState) && !Validation.GetHasError(_addressPostalCode)
						 && !Validation.GetHasError(_addressPhone) && !Validation.GetHasError(_addressEmail);
		}

		private bool VerifyPasswords() {
			var stampsForm = ViewModel.StampsSignUpForm;
			// The border is reset first so that a red border left by an earlier failed attempt
			// clears once the passwords match.
			_passwordConfirm.BorderBrush = this.defaultFieldBorderBrush;

			// A null value on either side counts as a mismatch, the same as unequal values.
			if ((stampsForm.Password == null) || (stampsForm.PasswordConfirm == null) || !stampsForm.Password.Equals(stampsForm.PasswordConfirm)) {
				_requestFeedBackLabel.Text = "Password confirmation doesn't match.";
				_passwordConfirm.BorderBrush = new SolidColorBrush(Colors.Red);
				return false;
			}

			return true;
		}

		/// <summary>
		/// UpdateSource runs each binding's validation rules and sets or clears the Validation
		/// errors. Each listed TextBox needs a Text binding, or GetBindingExpression returns null
		/// and the call throws.
		/// </summary>
		private void TriggerValidation() {
			this._addressFirstName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._addressLastName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._addressAddress.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._addressCompany.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._addressCity.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._addressCountry.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._addressState.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._addressPostalCode.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._addressPhone.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._addressEmail.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._securityQuestionAnswer1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._securityQuestionAnswer2.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._username.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._ccCardholderName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			this._ccNumber.GetBindingExpression(TextBox.TextProperty).UpdateSource();
		}

		private void _signUpBtn_Click(object sender, RoutedEventArgs e) {
			// The label is cleared first so that the length check below can tell whether a verify
			// step has already written a specific message.
			this._requestFeedBackLabel.Text = "";

			//ok signup
			if (!VerifyFields()) {
				if (this._requestFeedBackLabel.Text.Length == 0) {
					this._requestFeedBackLabel.Text = "There are validation errors.";
					return;
				} else
					return;
			}

			var stampsForm = ViewModel.StampsSignUpForm;

			OrderAddress contactAddress = new OrderAddress();
			contactAddress.setNameFirst(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.FirstName));
			contactAddress.setNameLast(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.LastName));
			contactAddress.setCompany(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.Company));
			contactAddress.setAddress1(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.Address1));
			contactAddress.setAddressApt(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.Address2));
			contactAddress.setCountryString(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.Country));
			contactAddress.setCity(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.City));
			contactAddress.setStateByAbbreviation(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.State));
			contactAddress.setZip(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.PostalCode));
			contactAddress.setPhone(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.Phone));
			contactAddress.setEmail(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.Email));

			// The selected description is mapped back to its option value with getByDescription.
			// The form's list strings must match these descriptions for the lookup to find a
			// value.
			StampsSignUpOptions.StampsAccountType accountType =
			      (StampsSignUpOptions.StampsAccountType)
			         StampsSignUpOptions.StampsAccountType.values
			                            .getByDescription(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.AccountType));

			// Each of the two security questions is mapped from its description the same way and
			// paired with its answer.
			StampsWebservice.CredentialsSettings credentials =
			      new StampsWebservice.CredentialsSettings(
			            stampsForm.Username, stampsForm.Password,
			            (StampsSignUpOptions.StampsSecurityQuestion)
			               StampsSignUpOptions.StampsSecurityQuestion.values.getByDescription(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.SecurityQuestion1)),
			            stampsForm.Answer1,
			            (StampsSignUpOptions.StampsSecurityQuestion)
			               StampsSignUpOptions.StampsSecurityQuestion.values.getByDescription(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.SecurityQuestion2)),
			            stampsForm.Answer2);

			// The same contactAddress is given to the card settings and to the registration call.
			StampsWebservice.CreditCardSettings ccSettings =
			      new StampsWebservice.CreditCardSettings(
			            contactAddress, stampsForm.CCNumber, null,
			            (StampsSignUpOptions.StampsCreditCardType)
			               StampsSignUpOptions.StampsCreditCardType.values.getByDescription(com.nortetor.cordage.util.dbtypes.DBString.of(stampsForm.CCType)),
			            stampsForm.CardholderName, stampsForm.CCExpirationMonth, stampsForm.CCExpirationYear);

			// DoSignUp hides the indicator again after a failed result, after a StampsException
			// and before showing the confirmation.
			SetLoadingIndicatorVisibility(true);
			DoSignUp(accountType, credentials, contactAddress, ccSettings, stampsForm.Username);
		}

		/// <summary>
		/// Registers the account with the free-bundle promo code through the ship module's web
		/// service instance. Username is only used to fill in the confirmation window.
		/// </summary>
		public void DoSignUp(StampsSignUpOptions.StampsAccountType accountType,
		                     StampsWebservice.CredentialsSettings credentials,
		                     OrderAddress contactAddress,
		                     StampsWebservice.CreditCardSettings ccSettings, String Username) {
			try {
				StampsWebservice.RegisterAccountResult result =
				      ReadyShipperApplication.CoreShipService
				                              .getStampsShipModule().getStampsWebServiceInstance(false)
				                              .registerAccount(accountType, credentials, contactAddress,
				                                               ccSettings, StampsSignUpOptions.StampsPromoCode.FREE_BUNDLE_ACCOUNT);

				if (!result.isSuccess) {
					// A non-empty suggestedUsername marks the failure as a taken username and is
					// shown as an example alternative. Any other failure gets a generic retry
					// message.
					if ((result.suggestedUsername != null) && !string.IsNullOrEmpty(result.suggestedUsername))
						this._requestFeedBackLabel.Text = string.Format("Username already in use, please choose another one (e.g. {0}).",
						                                                result.suggestedUsername);
					else
						this._requestFeedBackLabel.Text = "Registration failed, please try again.";

					SetLoadingIndicatorVisibility(false);
					return;
				}
			} catch (StampsException ex) {
				// The StampsException message is shown as is, and the window stays open so the
				// user can correct the form. Other exception types are not caught here.
				this._requestFeedBackLabel.Text = ex.getMessage();
				SetLoadingIndicatorVisibility(false);
				return;
			}

			SetLoadingIndicatorVisibility(false);

			// The nested object initializer sets Username on the StampsSignUpConfirmationModel
			// instance that already exists rather than creating a new one.
			StampsSignUpSuccess signUpSuccess = new StampsSignUpSuccess(
				new StampsSignUpConfirmationViewModel {
					StampsSignUpConfirmationModel = { Username = Username }
				}
			);

			// ShowDialog blocks until the confirmation window closes, so this sign-up window
			// closes only after that.
			signUpSuccess.ShowDialog();

			this.Close();
		}

		private void _buttonCancel_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}

		private void SetLoadingIndicatorVisibility(bool show) {
			// Hidden, unlike Collapsed, keeps the indicator's layout space reserved so the layout
			// does not shift when it toggles.
			this._loadingIndicator.Visibility = show ? Visibility.Visible : Visibility.Hidden;
		}
	}
}
