/*
 * Delegate for an inspector address link; it passes the address type, a long id and a field name.
 */
using ReadyShipper.Enumerators;

namespace ReadyShipper.UserControls.Main.MessageConsole
{
	public delegate void InspectorAddressLinkHandlingEventHandler(object sender, AddressType addressType, long id, string field);
}
