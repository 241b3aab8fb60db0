using System.Collections.ObjectModel;
using ReadyShipper.Controllers;
using ReadyShipper.Model.Addresses;
using ReadyShipper.Model.Filters;
using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud;
using ReadyShipper.ViewModels.Tables;

namespace ReadyShipper.ViewModels.Dialogs.ContactsDialog
{
    /// <summary>
    /// Table of contact rows backed by the contacts folder; the row count follows the folder's
    /// counts.
    /// </summary>
    public class ContactsViewModel : ContactsTableViewModel
    {
        private ContactViewModel _selectedContact;

        public ObservableCollection<ContactViewModel> Contacts => Rows;

        public ContactViewModel SelectedContact
        {
            get => _selectedContact;
            set => SetField(ref _selectedContact, value);
        }

        public ContactsFolderViewModel Folder { get; } = new ContactsFolderViewModel();
        public override ContactsTableController Controller { get; } = new ContactsTableController();
        protected override ICompactFolder<NativeContact> CurrentFolder => Folder;

        public ContactsViewModel()
        {
            Folder.ItemsCountChanged += Folder_CountChanged;
            Folder.UIItemsCountChanged += Folder_CountChanged;
        }

        private void Folder_CountChanged(CompactFolder<NativeContact, NativeFilter<NativeContact>, ReadyCloudFilter> sender, object args)
        {
            // Until the folder knows its size, one page of rows is shown to page into.
            ResetRows(sender.UIItemsCount ?? ReadyCloudApi.MaximumOrdersPerPage, RefuseRowLoading);
        }
    }
}
