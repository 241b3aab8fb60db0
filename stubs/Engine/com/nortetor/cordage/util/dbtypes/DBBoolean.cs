// Stand-in for the shipping engine (com.nortetor.*): a yes/no value that may be unset.
namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBBoolean : DBType
    {
        public static readonly DBBoolean UNSET = new DBBoolean(null);
        private static readonly DBBoolean TRUE = new DBBoolean(true);
        private static readonly DBBoolean FALSE = new DBBoolean(false);

        private readonly bool? _value;

        private DBBoolean(bool? value)
        {
            _value = value;
        }

        public static DBBoolean of(bool value) => value ? TRUE : FALSE;

        /// <summary>Null or blank text gives an unset value; "true/yes/y/1/on" and "false/no/n/0/off" in any case are read, other text throws IllegalArgumentException.</summary>
        public static DBBoolean of(string value)
        {
            var text = value?.Trim().ToLowerInvariant();
            switch (text)
            {
                case null:
                case "":
                    return UNSET;
                case "true":
                case "yes":
                case "y":
                case "1":
                case "on":
                    return TRUE;
                case "false":
                case "no":
                case "n":
                case "0":
                case "off":
                    return FALSE;
                default:
                    throw new java.lang.IllegalArgumentException("Not a boolean: \"" + value + "\"");
            }
        }

        public override bool isSet() => _value != null;

        /// <summary>False when unset.</summary>
        public bool booleanValue() => _value ?? false;

        public bool booleanValue(bool def) => _value ?? def;

        /// <summary>True only when set and true.</summary>
        public bool isTrue() => _value == true;

        protected override string format() => _value.Value ? "true" : "false";

        protected override int compareSet(DBType other) => _value.Value.CompareTo(((DBBoolean)other)._value.Value);

        protected override int hashSet() => _value.Value ? 1231 : 1237;
    }
}
