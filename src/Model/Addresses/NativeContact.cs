/*
 * Wraps a contact in a change-notifying model. Name, company flag and description read and write
 * through the source with the same equal-value guard. Its addresses are exposed by count and index
 * as address wrappers. Adding an address goes through the wrapped contact and reports a Count
 * change.
 */
namespace ReadyShipper.Model.Addresses;

using Cordage.NativeDBTypes;
using com.nortetor.cordage.readycloud.models;
using Utils.PropertyNotifiers;

public class NativeContact : PropertyNotifier<Contact> {
    public Contact CordageValue => WrappedValue;

    /// <summary>
    /// A null source gives 0 instead of throwing.
    /// </summary>
    public long   Id                     => _source?.getReadyCloudId().longValue(0) ?? 0;
    public NativeDBString Url       => _source.getUrl();
    public NativeDBString FirstName {
        get => _source.getFirstName();
        set {
            if (Equals(FirstName, value))
                return;

            _source.setFirstName(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString LastName {
        get => _source.getLastName();
        set {
            if (Equals(LastName, value))
                return;

            _source.setLastName(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBBoolean IsCompany {
        get => _source.getIsCompany();
        set {
            if (Equals(IsCompany, value))
                return;

            _source.setIsCompany(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString Description {
        get => _source.getDescription();
        set {
            if (Equals(Description, value))
                return;

            _source.setDescription(value.CordageValue);
            OnPropertyChanged();
        }
    }

    public int Count => _source.getAddressesCount();

    /// <summary>
    /// Each access wraps the address anew, so compare addresses by content, not by reference.
    /// </summary>
    public NativeAddress this[int index] => _source.getAddress(index).ToNative();

    public NativeContact() {
    }

    public NativeContact(Contact cordageRCContact) : base(cordageRCContact) {
    }

    public NativeAddress Default {
        get {
            var addr = _source.getDefaultAddress();
            
            // Null from the source stays null instead of being wrapped.
            return addr is null ? null : addr.ToNative();
        }
    }
    public bool  ContainAddress(NativeAddress address) {
        // A linear scan using visual equality: an address counts as present when it matches an
        // existing one by that comparison, even if it is a different object.
        for (var i = 0; i < Count; i++)
            if (this[i].CordageValue.visualEquals(address.CordageValue))
                return true;

        return false;
    }
    public void AddAddress(NativeAddress address) {
        CordageValue.addAddress(address.CordageValue);
        OnPropertyChanged(nameof(Count));
    }
}
