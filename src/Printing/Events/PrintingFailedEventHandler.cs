/*
 * Handler receiving a message text when printing fails.
 */
namespace ReadyShipper.Printing.Events
{
    public delegate void PrintingFailedEventHandler(string message);
}
