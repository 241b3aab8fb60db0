/*
 * Wraps an order address in a change-notifying model for binding. Every property reads straight
 * from the wrapped source. Each setter writes through to the source and raises a property-changed
 * notification, and skips both when the new value equals the current one. Url is read-only. The
 * extension at the end turns a source address into a wrapper.
 */
namespace ReadyShipper.Model.Addresses;

using Cordage.NativeDBTypes;
using com.nortetor.orders;
using Utils.PropertyNotifiers;

public class NativeAddress : PropertyNotifier<OrderAddress> {
    /// <summary>
    /// Exposes the wrapped address so it can be handed back to code that works on the source type,
    /// as the contact's address lookup and add do.
    /// </summary>
    public OrderAddress CordageValue => WrappedValue;

    public NativeDBString Url => _source.getUrl();
    public NativeDBString FirstName {
        get => _source.getNameFirst();
        set {
            // Equal values return early, so assigning the same value again neither rewrites the
            // source nor notifies listeners; a null that differs from the current value goes on
            // and throws at value.CordageValue.
            if (Equals(FirstName, value))
                return;

            _source.setNameFirst(value.CordageValue);
            // Raised only after the source is updated, so a listener that reads FirstName back
            // sees the new value.
            OnPropertyChanged();
        }
    }
    public NativeDBString LastName {
        get => _source.getNameLast();
        set {
            if (Equals(LastName, value))
                return;

            _source.setNameLast(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString Address1 {
        get => _source.getAddress1();
        set {
            if (Equals(Address1, value))
                return;

            _source.setAddress1(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString AddressApt {
        get => _source.getAddressApt();
        set {
            if (Equals(AddressApt, value))
                return;

            _source.setAddressApt(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString City {
        get => _source.getCity();
        set {
            if (Equals(City, value))
                return;

            _source.setCity(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString Company {
        get => _source.getCompany();
        set {
            if (Equals(Company, value))
                return;

            _source.setCompany(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString Country {
        // Country maps to the source's string form of the country.
        get => _source.getCountryString();
        set {
            if (Equals(Country, value))
                return;

            _source.setCountryString(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString Email {
        get => _source.getEmail();
        set {
            if (Equals(Email, value))
                return;

            _source.setEmail(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString Phone {
        get => _source.getPhone();
        set {
            if (Equals(Phone, value))
                return;

            _source.setPhone(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString Zip {
        get => _source.getZip();
        set {
            if (Equals(Zip, value))
                return;

            _source.setZip(value.CordageValue);
            OnPropertyChanged();
        }
    }
    public NativeDBString State {
        get => _source.getState();
        set {
            if (Equals(State, value))
                return;

            _source.setState(value.CordageValue);
            OnPropertyChanged();
        }
    }

    public NativeDBBoolean Residential {
        get => _source.getResidential();
        set {
            if (Equals(Residential, value))
                return;

            _source.setResidential(value.CordageValue);
            OnPropertyChanged();
        }
    }

    public NativeAddress() {
    }


    public NativeAddress(OrderAddress cordageAddress) : base(cordageAddress) {
    }
}

public static class CordageAddressExtensions {
    /// <summary>
    /// Builds a new wrapper on every call, so two calls over one address give distinct objects that
    /// share the same source.
    /// </summary>
    public static NativeAddress ToNative(this OrderAddress value) => new NativeAddress(value);
}
