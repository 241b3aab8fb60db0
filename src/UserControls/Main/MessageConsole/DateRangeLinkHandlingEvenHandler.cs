/*
 * Delegate for handling a date-range link; it passes the sender and the DateRangeType.
 */
using ReadyShipper.Enumerators;

namespace ReadyShipper.UserControls.Main.MessageConsole
{
	public delegate void DateRangeLinkHandlingEvenHandler(object sender, DateRangeType rangeType);
}
