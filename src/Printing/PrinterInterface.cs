/*
 * Prints the file at a path to a given GeneralTarget.
 */
using ReadyShipper.Printing.Targets;

namespace ReadyShipper.Printing
{
	public interface PrinterInterface
	{
		void Print( string path, GeneralTarget printingTarget );
	}
}
