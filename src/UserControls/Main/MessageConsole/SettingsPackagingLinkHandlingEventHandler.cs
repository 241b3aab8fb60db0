/*
 * Delegate for a settings-packaging link; it passes only the sender.
 */
namespace ReadyShipper.UserControls.Main.MessageConsole
{
	public delegate void SettingsPackagingLinkHandlingEventHandler(object sender);
}
