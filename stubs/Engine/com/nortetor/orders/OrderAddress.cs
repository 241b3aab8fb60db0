// Stand-in for the shipping engine (com.nortetor.*): a postal address of an order, a contact or a ship origin.
using System;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.orders
{
    public class OrderAddress
    {
        private DBString _nameFirst = DBString.UNSET;
        private DBString _nameLast = DBString.UNSET;
        private DBString _company = DBString.UNSET;
        private DBString _address1 = DBString.UNSET;
        private DBString _addressApt = DBString.UNSET;
        private DBString _city = DBString.UNSET;
        private DBString _state = DBString.UNSET;
        private DBString _zip = DBString.UNSET;
        private DBString _countryString = DBString.UNSET;
        private DBString _phone = DBString.UNSET;
        private DBString _email = DBString.UNSET;
        private DBBoolean _residential = DBBoolean.UNSET;

        public DBString getNameFirst() => _nameFirst;
        public void setNameFirst(DBString value) => _nameFirst = value ?? DBString.UNSET;

        public DBString getNameLast() => _nameLast;
        public void setNameLast(DBString value) => _nameLast = value ?? DBString.UNSET;

        /// <summary>The first and last name joined by a space; unset when both are empty.</summary>
        public DBString getName() => DBString.of((_nameFirst.toString("") + " " + _nameLast.toString("")).Trim(), true);

        /// <summary>The last word becomes the last name, the words before it the first name.</summary>
        public void setName(DBString value)
        {
            var name = value?.toString("").Trim() ?? "";
            var split = name.LastIndexOf(' ');
            setNameFirst(DBString.of(split < 0 ? name : name.Substring(0, split).Trim(), true));
            setNameLast(DBString.of(split < 0 ? "" : name.Substring(split + 1), true));
        }

        public DBString getCompany() => _company;
        public void setCompany(DBString value) => _company = value ?? DBString.UNSET;

        public DBString getAddress1() => _address1;
        public void setAddress1(DBString value) => _address1 = value ?? DBString.UNSET;

        public DBString getAddressApt() => _addressApt;
        public void setAddressApt(DBString value) => _addressApt = value ?? DBString.UNSET;

        public DBString getCity() => _city;
        public void setCity(DBString value) => _city = value ?? DBString.UNSET;

        public DBString getState() => _state;
        public void setState(DBString value) => _state = value ?? DBString.UNSET;

        /// <summary>Keeps the abbreviation ("CA") as the state, in capitals.</summary>
        public void setStateByAbbreviation(DBString value) => setState(value?.toUpperCase());

        public DBString getZip() => _zip;
        public void setZip(DBString value) => _zip = value ?? DBString.UNSET;

        public DBString getCountryString() => _countryString;
        public void setCountryString(DBString value) => _countryString = value ?? DBString.UNSET;

        public DBString getPhone() => _phone;
        public void setPhone(DBString value) => _phone = value ?? DBString.UNSET;

        public DBString getEmail() => _email;
        public void setEmail(DBString value) => _email = value ?? DBString.UNSET;

        /// <summary>Where the cloud order service keeps the address; the stand-in reaches no service, so it stays unset.</summary>
        public DBString getUrl() => DBString.UNSET;

        public DBBoolean getResidential() => _residential;
        public void setResidential(DBBoolean value) => _residential = value ?? DBBoolean.UNSET;

        /// <summary>True when no name, company, street, city, state, zip, country, phone or e-mail is filled in.</summary>
        public bool isEmpty() => Array.TrueForAll(VisibleFields(), field => field.isEmpty());

        /// <summary>A military address: city APO, FPO or DPO, or state AA, AE or AP.</summary>
        public bool isAPOFPO()
        {
            var city = _city.toString("").Trim().ToUpperInvariant();
            var state = _state.toString("").Trim().ToUpperInvariant();
            return city == "APO" || city == "FPO" || city == "DPO" || state == "AA" || state == "AE" || state == "AP";
        }

        /// <summary>The same visible fields (names, company, street, city, state, zip, country, phone, e-mail), compared trimmed and ignoring case.</summary>
        public bool visualEquals(OrderAddress other)
        {
            if (other == null) return false;
            var mine = VisibleFields();
            var theirs = other.VisibleFields();
            for (var i = 0; i < mine.Length; i++)
            {
                if (!string.Equals(mine[i].toString("").Trim(), theirs[i].toString("").Trim(), StringComparison.OrdinalIgnoreCase)) return false;
            }
            return true;
        }

        /// <summary>The same visible fields (names, company, street, city, state, zip, country, phone, e-mail), ignoring case.</summary>
        public bool equalsIgnoreCase(OrderAddress other)
        {
            if (other == null) return false;
            var mine = VisibleFields();
            var theirs = other.VisibleFields();
            for (var i = 0; i < mine.Length; i++)
            {
                if (!string.Equals(mine[i].toString(""), theirs[i].toString(""), StringComparison.OrdinalIgnoreCase)) return false;
            }
            return true;
        }

        private DBString[] VisibleFields() =>
            new[] { _nameFirst, _nameLast, _company, _address1, _addressApt, _city, _state, _zip, _countryString, _phone, _email };
    }
}
