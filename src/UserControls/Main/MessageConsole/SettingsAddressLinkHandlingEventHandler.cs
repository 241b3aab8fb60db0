/*
 * Delegate for a settings-address link; it passes the address type and a field name.
 */
using ReadyShipper.Enumerators;

namespace ReadyShipper.UserControls.Main.MessageConsole
{
	public delegate void SettingsAddressLinkHandlingEventHandler(object sender, AddressType addressType, string field);
}
