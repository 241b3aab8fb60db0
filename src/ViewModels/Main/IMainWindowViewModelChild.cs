/*
 * Gives a child view model a settable reference to its owning MainWindowViewModel.
 */
namespace ReadyShipper.ViewModels.Main
{
    public interface IMainWindowViewModelChild
    {
        MainWindowViewModel Owner { get; set; }
    }
}
