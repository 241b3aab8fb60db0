/*
 * Kinds of long-running work the main window can report progress for, with No meaning none.
 */
namespace ReadyShipper.ViewModels.Main
{
	public enum ProgressType
	{
		No,
		DownloadingOrders,
		ShippingPreparation,
		Shipping,
		Printing,
		Voiding,
		Scan,
        Combining
	}
}
