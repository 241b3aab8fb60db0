/*
 * Import wizard pages valued 0 to 13, with three process pages after Options.
 */
namespace ReadyShipper.Enumerators
{
    public enum ImportMapWizardPages
    {
        MapsPage = 0,
        Introduction = 1,
        PickSourceType = 2,
        PickSource = 3,
        Orders = 4,

		ShipToAddress = 5,
		ShipFromAddress = 6,
        BillingAddress = 7,

        LineItems = 8,
        CustomFields = 9,
        Options = 10,
        ImportProcess = 11,

				KeyedImportProcessPage = 12,
				AutoImportPage = 13,

        /// <summary>
        /// Aliases equal to MapsPage and Options; the range 0 to 10 they bound leaves out
        /// ImportProcess, KeyedImportProcessPage and AutoImportPage.
        /// </summary>
        FirstWizardPage = MapsPage,
        LastWizardPage = Options,
    }
}
