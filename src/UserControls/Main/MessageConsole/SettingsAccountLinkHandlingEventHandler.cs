/*
 * Delegate for a settings-account link; it passes only the sender.
 */
namespace ReadyShipper.UserControls.Main.MessageConsole
{
	public delegate void SettingsAccountLinkHandlingEventHandler(object sender);
}
