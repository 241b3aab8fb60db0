using System;
using System.Collections.ObjectModel;
using com.nortetor.cordage.readycloud;
using ReadyShipper.Utils.PropertyNotifiers;
using CloudFile = ReadyShipper.Model.CloudFile;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// The settings backups kept at the cloud service, listed once when the window opens.
    /// </summary>
    public class RestoreSettingsViewModel : PropertyNotifier
    {
        private CloudFile _selectedFile;

        public ObservableCollection<CloudFile> Files { get; } = new ObservableCollection<CloudFile>();

        public CloudFile SelectedFile
        {
            get => _selectedFile;
            set
            {
                if (Equals(_selectedFile, value))
                {
                    return;
                }

                _selectedFile = value;
                OnPropertyChanged(nameof(SelectedFile));
            }
        }

        /// <summary>
        /// A failed listing is logged and leaves the list empty.
        /// </summary>
        public RestoreSettingsViewModel()
        {
            try
            {
                foreach (com.nortetor.cordage.readycloud.CloudFile file in CloudFileService.list())
                {
                    Files.Add(new CloudFile(file));
                }
            }
            catch (Exception ex)
            {
                ex.Log("Unable to load the list of settings backups.");
            }
        }
    }
}
