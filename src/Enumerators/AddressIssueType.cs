/*
 * Address parts an issue can concern, None meaning no part; two carry spaced display names.
 */
using System.ComponentModel.DataAnnotations;

namespace ReadyShipper.Enumerators
{
	public enum AddressIssueType
	{
		None,
		FirstName,
		LastName,
		[Display(Name = "Full Name")]
		FullName,
		Company,
		Address,
		Address2,
		City,
		State,
		[Display(Name = "Postal Code")]
		PostalCode,
		Country,
		Phone,
		Email
	}
}
