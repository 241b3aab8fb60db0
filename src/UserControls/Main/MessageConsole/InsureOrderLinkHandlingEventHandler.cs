/*
 * Delegate for an insure-order link; it passes the sender and a long id.
 */
namespace ReadyShipper.UserControls.Main.MessageConsole
{
	public delegate void InsureOrderLinkHandlingEventHandler(object sender, long id);
}
