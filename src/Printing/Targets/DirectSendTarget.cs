/*
 * A target with only the silent flag and the callbacks, and no form.
 */
namespace ReadyShipper.Printing.Targets;

public class DirectSendTarget : GeneralTarget
{
    public DirectSendTarget(bool isSilent) : base(isSilent)
    {
    }
}
