/*
 * Plain data holder carrying one settable account number string, nothing more.
 */
namespace ReadyShipper.Model.Shipping
{
	public class EndiciaSignUpConfirmationModel
	{
		public string AccountNumber { get; set; }
	}
}
