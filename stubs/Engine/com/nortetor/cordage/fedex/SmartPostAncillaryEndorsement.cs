// Stand-in for the shipping engine (com.nortetor.*): what the post office does with an undeliverable FedEx SmartPost package.
using System.Linq;

namespace com.nortetor.cordage.fedex
{
    public sealed class SmartPostAncillaryEndorsement
    {
        public static readonly SmartPostAncillaryEndorsement ADDRESS_CORRECTION = new SmartPostAncillaryEndorsement("Address Correction");
        public static readonly SmartPostAncillaryEndorsement CARRIER_LEAVE_IF_NO_RESPONSE = new SmartPostAncillaryEndorsement("Carrier Leave If No Response");
        public static readonly SmartPostAncillaryEndorsement CHANGE_SERVICE = new SmartPostAncillaryEndorsement("Change Service");
        public static readonly SmartPostAncillaryEndorsement FORWARDING_SERVICE = new SmartPostAncillaryEndorsement("Forwarding Service");
        public static readonly SmartPostAncillaryEndorsement RETURN_SERVICE = new SmartPostAncillaryEndorsement("Return Service");

        public readonly string name;

        private SmartPostAncillaryEndorsement(string name)
        {
            this.name = name;
        }

        public static SmartPostAncillaryEndorsement[] values() =>
            new[] { ADDRESS_CORRECTION, CARRIER_LEAVE_IF_NO_RESPONSE, CHANGE_SERVICE, FORWARDING_SERVICE, RETURN_SERVICE };

        /// <summary>The endorsement with this name; null for any other text.</summary>
        internal static SmartPostAncillaryEndorsement fromName(string name) => values().FirstOrDefault(v => v.name == name);

        public string toString() => name;

        public override string ToString() => name;
    }
}
