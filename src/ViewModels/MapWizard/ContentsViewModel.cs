/*
 * Abstract base with no members of its own; derived pages get change notification from
 * PropertyNotifier.
 */
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.MapWizard
{
    public abstract class ContentsViewModel : PropertyNotifier
    {
    }
}
