/*
 * Holds the entries of a sign-up form and a confirmation that carries the chosen username. It also
 * offers option lists for the form. Account types, security questions and card types are read from
 * the Cordage sign-up options and turned into string arrays. The expiry month and year lists come
 * from UtilsHelper. No property validates its entry or checks it against another, such as the
 * password against its confirmation.
 */
using com.nortetor.cordage.stamps.ws;
using com.nortetor.cordage.util;

namespace ReadyShipper.Model.Shipping
{
	public class StampsSignUpConfirmationModel
	{
		public string Username { get; set; }
	}

	public class StampsSignUpFormModel
	{
		public string Company { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string PostalCode { get; set; }
		public string Country { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public string PasswordConfirm { get; set; }
		public string SecurityQuestion1 { get; set; }
		public string Answer1 { get; set; }
		public string SecurityQuestion2 { get; set; }
		public string Answer2 { get; set; }
		public string CardholderName { get; set; }
		public string CCNumber { get; set; }
		public string CCType { get; set; }
		public string CCExpirationMonth { get; set; }
		public string CCExpirationYear { get; set; }
		public string AccountType { get; set; }
		public bool CertifyChecked { get; set; }
		public string PromoCode { get; set; }

		/// <summary>
		/// Each read builds a new array from the option values, so callers get a fresh copy every
		/// time.
		/// </summary>
		public string[] AccountTypesList { get => CoreUtil.toString(StampsSignUpOptions.StampsAccountType.values.toDBStrings()); }

		public string[] SecurityQuestionsList { get => CoreUtil.toString(StampsSignUpOptions.StampsSecurityQuestion.values.toDBStrings()); }

		public string[] CCTypes => CoreUtil.toString(StampsSignUpOptions.StampsCreditCardType.values.toDBStrings());
		public string[] CCExpirationMonthList => UtilsHelper.GetMonthsList();
		public string[] CCExpirationYearList => UtilsHelper.GetYearsList();
	}
}
