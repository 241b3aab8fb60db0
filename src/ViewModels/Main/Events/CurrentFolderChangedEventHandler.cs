/*
 * Delegate passing the main window view model and FolderEventArgs when the current folder changes.
 */
namespace ReadyShipper.ViewModels.Main.Events
{
	public delegate void CurrentFolderChangedEventHandler(MainWindowViewModel sender, FolderEventArgs args);
}
