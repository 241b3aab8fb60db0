/*
 * Export wizard pages in order, valued 0 to 11.
 */
namespace ReadyShipper.Enumerators
{
    public enum ExportMapWizardPages
    {
        MapsPage = 0,
        Introduction = 1,
        PickDestinationType = 2,
        PickDestination = 3,
        Orders = 4,
        ShipAddress = 5,
        BillingAddress = 6,
        LineItems = 7,
        CustomFields = 8,
        Sequence = 9,
        Options = 10,
        ExportProcess = 11,

        /// <summary>
        /// These aliases share values with MapsPage and Options, so ExportProcess at 11 falls
        /// outside the first-to-last range.
        /// </summary>
        FirstWizardPage = MapsPage,
        LastWizardPage = Options,
    }
}
