// Stand-in for the shipping engine (com.nortetor.*): a stored ship-from address, with its id.
using System;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.orders
{
    public class ShipFrom
    {
        private readonly DBString _id;
        private readonly OrderAddress _address;
        private readonly bool _alternate;

        /// <summary>A new ship-from with a new id and an empty address.</summary>
        public ShipFrom() : this(DBString.of(Guid.NewGuid().ToString("N")), new OrderAddress(), false)
        {
        }

        public ShipFrom(DBString id, OrderAddress address, bool alternate)
        {
            _id = id;
            _address = address;
            _alternate = alternate;
        }

        public DBString getId() => _id;

        /// <summary>The address's company, or its name when there is no company.</summary>
        public DBString getName() => _address.getCompany().isEmpty() ? _address.getName() : _address.getCompany();

        public OrderAddress getAddress() => _address;

        public bool isAlternate() => _alternate;
    }
}
