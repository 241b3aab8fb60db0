// Stand-in for the shipping engine (com.nortetor.*): an EasyPost ship via (service class), named as orders name their ship via.
using System.Linq;

namespace com.nortetor.cordage.easypost
{
    public sealed class ShipClass
    {
        public static readonly ShipClass EASYPOST_STANDARD = new ShipClass("EasyPost Standard");
        public static readonly ShipClass EASYPOST_EXPEDITED = new ShipClass("EasyPost Expedited");
        public static readonly ShipClass EASYPOST_PRIORITY = new ShipClass("EasyPost Priority");
        public static readonly ShipClass EASYPOST_CANADA = new ShipClass("EasyPost Canada");

        private static readonly ShipClass[] all = { EASYPOST_STANDARD, EASYPOST_EXPEDITED, EASYPOST_PRIORITY, EASYPOST_CANADA };

        private readonly string name;

        private ShipClass(string name)
        {
            this.name = name;
        }

        /// <summary>True when the ship via names an EasyPost class.</summary>
        public static bool isEasyPost(string shipVia) => all.Any(c => c.name == shipVia);

        public string getName() => name;

        public override string ToString() => name;
    }
}
