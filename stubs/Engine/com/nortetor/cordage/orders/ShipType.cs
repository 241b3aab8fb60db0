// Stand-in for the shipping engine (com.nortetor.*): a carrier's ship type (service), with its display name.
using System.Linq;

namespace com.nortetor.cordage.orders
{
    public class ShipType
    {
        private readonly string _name;
        private readonly string _displayName;

        public ShipType(string name, string displayName)
        {
            _name = name;
            _displayName = displayName;
        }

        public virtual string getName() => _name;
        public virtual string getDisplayName() => _displayName;

        public static string[] toDisplayStrings(ShipType[] shipTypes)
        {
            return (shipTypes ?? new ShipType[0]).Select(shipType => shipType.getDisplayName()).ToArray();
        }

        public override string ToString() => _name;
    }
}
