/*
 * Holds ten address strings and a residential flag, each behind a property whose setter passes
 * through SetField, so settings templates can bind to it through ISettingsAddress. Values come in
 * from an engine OrderAddress, converted with safeToString and safeBooleanValue, are edited
 * through the properties, and go back out wrapped as DBString and DBBoolean values. Nothing ties
 * an instance to one address, so the caller picks which address LoadFrom reads and SaveTo writes.
 */
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.UserControls.Settings.Templates;
using ReadyShipper.Utils.PropertyNotifiers;
using OrderAddress = com.nortetor.orders.OrderAddress;

namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// Editable copy of an account's importer-of-record address: LoadFrom copies the engine
    /// address in, SaveTo writes the edited values back.
    /// </summary>
    public class ImporterOfRecordAddress : PropertyNotifier, ISettingsAddress
    {
        private string _name;
        private string _companyName;
        private string _phone;
        private string _email;
        private string _address;
        private string _address2;
        private string _city;
        private string _state;
        private string _postalCode;
        private string _country;
        private bool _isResidential;

        public string Name { get => _name; set => SetField(ref _name, value); }
        public string CompanyName { get => _companyName; set => SetField(ref _companyName, value); }
        public string Phone { get => _phone; set => SetField(ref _phone, value); }
        public string Email { get => _email; set => SetField(ref _email, value); }
        public string Address { get => _address; set => SetField(ref _address, value); }
        public string Address2 { get => _address2; set => SetField(ref _address2, value); }
        public string City { get => _city; set => SetField(ref _city, value); }
        public string State { get => _state; set => SetField(ref _state, value); }
        public string PostalCode { get => _postalCode; set => SetField(ref _postalCode, value); }
        public string Country { get => _country; set => SetField(ref _country, value); }
        public bool IsResidential { get => _isResidential; set => SetField(ref _isResidential, value); }

        /// <summary>
        /// A null address leaves the fields as they are.
        /// </summary>
        public void LoadFrom(OrderAddress address)
        {
            if (address == null)
            {
                return;
            }

            // The values go through the public setters rather than the fields, so to the rest of
            // the class loading looks like an edit of each property.
            Name = address.getName().safeToString();
            CompanyName = address.getCompany().safeToString();
            Phone = address.getPhone().safeToString();
            Email = address.getEmail().safeToString();
            Address = address.getAddress1().safeToString();
            // Address2 pairs with the engine's apartment line, PostalCode with its zip and Country
            // with its country string; SaveTo uses the same pairs, so a load followed by a save
            // puts each value back where it came from.
            Address2 = address.getAddressApt().safeToString();
            City = address.getCity().safeToString();
            State = address.getState().safeToString();
            PostalCode = address.getZip().safeToString();
            Country = address.getCountryString().safeToString();
            IsResidential = address.getResidential().safeBooleanValue();
        }

        /// <summary>
        /// Writes every field into the given address; a null address is skipped.
        /// </summary>
        public void SaveTo(OrderAddress address)
        {
            if (address == null)
            {
                return;
            }

            // Each string is wrapped with DBString.of, the reverse of the safeToString reads in
            // LoadFrom.
            address.setName(DBString.of(Name));
            address.setCompany(DBString.of(CompanyName));
            address.setPhone(DBString.of(Phone));
            address.setEmail(DBString.of(Email));
            address.setAddress1(DBString.of(Address));
            address.setAddressApt(DBString.of(Address2));
            address.setCity(DBString.of(City));
            address.setState(DBString.of(State));
            address.setZip(DBString.of(PostalCode));
            address.setCountryString(DBString.of(Country));
            // The residential flag is the only value that is not a string and goes back as a
            // DBBoolean.
            address.setResidential(DBBoolean.of(IsResidential));
        }
    }
}
