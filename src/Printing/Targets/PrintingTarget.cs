/*
 * A target tied to a printing form, silent only when the caller asks; the default is false.
 */
namespace ReadyShipper.Printing.Targets;

public class PrintingTarget : GeneralTarget
{
    public PrintingForm Form { get; }

    public PrintingTarget(PrintingForm printingForm, bool isSilent = false)
        : base(isSilent)
    {
        Form = printingForm;
    }
}
