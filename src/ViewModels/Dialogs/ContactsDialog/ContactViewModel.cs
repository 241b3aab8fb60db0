using System.ComponentModel;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Addresses;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Tables;

namespace ReadyShipper.ViewModels.Dialogs.ContactsDialog
{
    /// <summary>
    /// Row of the contacts table wrapping one contact; an empty row until the contact is loaded.
    /// </summary>
    public class ContactViewModel : PropertyNotifier<NativeContact>, IRowViewModelStatus
    {
        private RowViewModelStatus _contentStatus;

        public string Name => _source == null ? null : $"{_source.FirstName} {_source.LastName}".Trim();
        public string Company => Address?.Company.ToString();
        public string Street => Address?.Address1.ToString();
        public string City => Address?.City.ToString();
        public string State => Address?.State.ToString();
        public string Zip => Address?.Zip.ToString();
        public string Country => Address?.Country.ToString();

        /// <summary>
        /// The contact's default address, or its first one; null for a contact with none.
        /// </summary>
        [Browsable(false)]
        public NativeAddress Address => _source == null ? null : _source.Default ?? (_source.Count > 0 ? _source[0] : null);

        [Browsable(false)]
        public RowViewModelStatus ContentStatus
        {
            get => _contentStatus;
            set => SetField(ref _contentStatus, value);
        }

        public ContactViewModel() : base(null)
        {
        }
    }
}
