// Stand-in for the shipping engine (com.nortetor.*): how an account gets ZPL (thermal printer) labels (enum-like constants).
namespace com.nortetor.cordage.registration.accounts
{
    /// <summary>
    /// Three fixed instances, each with a name, display text and tooltip; values() hands out a copy
    /// of the shared array, so a caller changing it leaves the next call's order alone, and
    /// ToString gives the name.
    /// </summary>
    public sealed class ZplLabelFormatMode
    {
        public static readonly ZplLabelFormatMode None = new ZplLabelFormatMode("None", "None",
            "Labels are not made in ZPL.");
        public static readonly ZplLabelFormatMode ServerRequest = new ZplLabelFormatMode("ServerRequest", "Request ZPL from the carrier",
            "The carrier's service is asked for the label in ZPL.");
        public static readonly ZplLabelFormatMode EmbeddedConversion = new ZplLabelFormatMode("EmbeddedConversion", "Convert to ZPL",
            "The label the carrier sends is converted to ZPL on this computer.");

        private static readonly ZplLabelFormatMode[] All = { None, ServerRequest, EmbeddedConversion };

        private readonly string _name;
        private readonly string _displayName;
        private readonly string _tooltip;

        private ZplLabelFormatMode(string name, string displayName, string tooltip)
        {
            _name = name;
            _displayName = displayName;
            _tooltip = tooltip;
        }

        public static ZplLabelFormatMode[] values() => (ZplLabelFormatMode[])All.Clone();

        public string getDisplayName() => _displayName;
        public string getTooltip() => _tooltip;
        public override string ToString() => _name;
    }
}
