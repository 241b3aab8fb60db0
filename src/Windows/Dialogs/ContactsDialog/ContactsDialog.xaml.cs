using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ReadyShipper.Model.Addresses;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Dialogs.ContactsDialog;

namespace ReadyShipper.Windows.Dialogs.ContactsDialog
{
    /// <summary>
    /// The address book: lists the organization's contacts and hands the address of the chosen one
    /// to AddressSelected. One shared window, hidden instead of closed.
    /// </summary>
    public partial class ContactsDialog : BaseWindow
    {
        private static ContactsDialog _instance;

        public static ContactsDialog Instance => _instance ?? (_instance = new ContactsDialog());

        public event Action<NativeAddress> AddressSelected;

        public ContactsViewModel ViewModel =>
            ValidationHelper.CheckNotNull(DataContext as ContactsViewModel, null, nameof(ViewModel));

        private ContactsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Showing the dialog makes its rows, one page of them while the folder's size is unknown;
        /// realizing the rows loads the contacts.
        /// </summary>
        private void ContactsDialog_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
                return;

            ViewModel.ResetRows(ViewModel.Folder.UIItemsCount ?? ReadyCloudApi.MaximumOrdersPerPage, ViewModel.RefuseRowLoading);
        }

        private void ContactsDialog_OnClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }

        private void ContactsDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            ViewModel.RequestRowLoading(e.Row.GetIndex());
            ViewModel.StartRowsLoading();
        }

        private void ContactsDataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            ViewModel.RefuseRowLoading(e.Row.GetIndex());
        }

        private void ContactsDataGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SelectContact();
        }

        private void SelectButton_Click(object sender, RoutedEventArgs e)
        {
            SelectContact();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void SelectContact()
        {
            var address = ViewModel.SelectedContact?.Address;
            if (address == null)
                return;

            AddressSelected?.Invoke(address);
            Hide();
        }
    }
}
