/*
 * Delegate passing the main window view model and FolderEventArgs when the current folder's size
 * changes.
 */
namespace ReadyShipper.ViewModels.Main.Events
{
	public delegate void CurrentFolderSizeChangedEventHandler(MainWindowViewModel sender, FolderEventArgs args);
}
