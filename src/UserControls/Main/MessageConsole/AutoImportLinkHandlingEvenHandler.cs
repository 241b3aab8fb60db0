/*
 * Delegate for handling an auto-import link in the message console; it passes only the sender.
 */
namespace ReadyShipper.UserControls.Main.MessageConsole
{
	public delegate void AutoImportLinkHandlingEvenHandler(object sender);
}
