/*
 * Wizard page state: a read-only Continue-enabled flag and a settable Copy-enabled flag.
 */
namespace ReadyShipper.ViewModels.MapWizard
{
    public interface INavigationViewModel
    {
        bool IsContinueEnabled { get; }
        bool IsCopyEnabled { get; set; }
    }
}
