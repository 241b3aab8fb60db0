using System;
using System.Linq;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model;
using ReadyShipper.Printing;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// The shipping profiles kept in the settings, with the one being edited. The label form and
    /// terms of the selected profile are edited through LabelsAndForms.
    /// </summary>
    public class ShippingProfilesViewModel : PropertyNotifier
    {
        private ShippingProfile _selectedProfile;

        public Settings7ObservableCollection<ShippingProfile> ShippingProfiles => Settings7.Instance.ShippingProfiles;

        public LabelsAndFormsViewModel LabelsAndForms { get; }

        public ShippingProfile SelectedProfile
        {
            get => _selectedProfile;
            set
            {
                if (Equals(_selectedProfile, value))
                {
                    return;
                }

                _selectedProfile = value;
                LabelsAndForms.ApplyForShippingProfile(value);
                OnPropertyChanged(nameof(SelectedProfile));
            }
        }

        public ShippingProfilesViewModel(PrintWorker printWorker)
        {
            LabelsAndForms = new LabelsAndFormsViewModel(printWorker);
        }

        /// <summary>
        /// The new profile gets a new id and is appended to the end of the list.
        /// </summary>
        public void AddNewProfile()
        {
            var cordageProfile = new com.nortetor.cordage.config.ShippingProfile();
            cordageProfile.setId(Guid.NewGuid().ToString("N"));
            var profile = new ShippingProfile(cordageProfile) { Name = "New Profile" };

            ShippingProfiles.Add(profile);
            SelectedProfile = profile;
        }

        /// <summary>
        /// Returns false when nothing is selected or the default profile is selected.
        /// </summary>
        public bool RemoveSelected()
        {
            if (SelectedProfile == null || SelectedProfile is DefaultShippingProfile)
            {
                return false;
            }

            ShippingProfiles.Remove(SelectedProfile);
            SelectedProfile = ShippingProfiles.FirstOrDefault();
            return true;
        }
    }
}
