/*
 * Address roles with fixed values 0 to 8: four general roles with display names and descriptions,
 * then FedEx and UPS specific parties.
 */
using System.ComponentModel.DataAnnotations;

namespace ReadyShipper.Enumerators
{
    public enum AddressType
    {
		[Display(Name = "Ship To", Description = "Ship To" )]
        ShipTo = 0,

        [Display(Name = "Bill To", Description = "Bill To")]
        BillTo = 1,

        [Display(Name = "Ship From", Description = "Ship From")]
		ShipFrom = 2,

        [Display(Name = "Alternate Ship From", Description = "Alternate Ship From")]
        AlternateShipFrom = 3,

        /// <summary>
        /// From here on the values carry no Display attribute, so no display name or description is
        /// set for them.
        /// </summary>
        FedExInternationalBrokerAddress = 4,
        FedExInternationalImporterAddress = 5,
        FedExCODRecipient = 6,

        UpsInternationalContactsProducer = 7,
        UpsInternationalContactsUltimateConsignee = 8,
    }
}
