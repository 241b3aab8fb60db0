/*
 * Delegate for an order link; it passes the sender and a long id.
 */
namespace ReadyShipper.UserControls.Main.MessageConsole
{
	public delegate void OrderLinkHandlingEventHandler(object sender, long id);
}
