// Stand-in for the shipping engine (com.nortetor.*): a length (kept in millimetres) that may be unset, read and shown in length units.
using System;
using System.Linq;

namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBLength : DBType
    {
        public static readonly DBLength UNSET = new DBLength(null);
        public static readonly DBLength ZERO = new DBLength(0m);

        /// <summary>Millimetres.</summary>
        private readonly decimal? _millimetres;

        private DBLength(decimal? millimetres)
        {
            _millimetres = millimetres;
        }

        public static DBLength of() => UNSET;

        /// <summary>An unset or null number gives an unset length.</summary>
        public static DBLength of(DBDecimal value, Unit unit) => value == null || !value.isSet() ? UNSET : new DBLength(value.Value.Value * Millimetres(unit));

        /// <summary>As of(value, Unit.IN).</summary>
        public static DBLength of(string value) => of(value, Unit.IN);

        /// <summary>
        /// Reads a number with an optional unit ("12", "12 in", "30.5 cm"); without a unit the given one is meant.
        /// Null or blank text gives an unset length; a bad number or unit throws NumberFormatException (an IllegalArgumentException).
        /// </summary>
        public static DBLength of(string value, Unit unit)
        {
            if (string.IsNullOrWhiteSpace(value)) return UNSET;
            var number = DBNumbers.SplitNumberAndUnit(value, out var unitText);
            if (unitText.Length > 0)
            {
                unit = Unit.ofText(unitText) ?? throw new java.lang.NumberFormatException("Unknown length unit: \"" + unitText + "\"");
            }
            return new DBLength(number * Millimetres(unit));
        }

        public override bool isSet() => _millimetres != null;

        public bool isGreaterThanZero() => _millimetres > 0m;

        /// <summary>Unset when the length is unset.</summary>
        public DBDecimal asDBDecimal(Unit unit) => DBDecimal.FromDecimal(In(unit));

        /// <summary>The number in the unit, without trailing zeros; empty when unset.</summary>
        public string toString(Unit unit) => toString(unit, "");

        public string toString(Unit unit, string def) => isSet() ? DBNumbers.FormatTrimmed(DBNumbers.Round(In(unit).Value, 4)) : def;

        /// <summary>The number in the unit with the unit's usual decimals (in 2, cm 1).</summary>
        public string toStringWithDecimals(Unit unit, string def) => toStringWithDecimals(unit, unit.Decimals, def);

        public string toStringWithDecimals(Unit unit, int decimals, string def) => isSet() ? DBNumbers.Format(In(unit).Value, decimals) : def;

        /// <summary>"12.00 in".</summary>
        public string toStringWithDecimalsAndUnit(Unit unit, string def) => isSet() ? toStringWithDecimals(unit, "") + " " + unit.getAbbreviation() : def;

        /// <summary>Inches to 6 decimals, without trailing zeros ("12 in"), which of(string) reads back.</summary>
        protected override string format() => DBNumbers.FormatTrimmed(DBNumbers.Round(In(Unit.IN).Value, 6)) + " " + Unit.IN.getAbbreviation();

        protected override int compareSet(DBType other) => _millimetres.Value.CompareTo(((DBLength)other)._millimetres.Value);

        protected override int hashSet() => _millimetres.Value.GetHashCode();

        private decimal? In(Unit unit) => _millimetres / Millimetres(unit);

        private static decimal Millimetres(Unit unit) => (unit ?? throw new java.lang.NullPointerException("unit")).MillimetresPerUnit;

        public sealed class Unit
        {
            public static readonly Unit IN = new Unit("IN", "in", "Inches", 25.4m, 2, "inch", "inches", "\"");
            public static readonly Unit CM = new Unit("CM", "cm", "Centimeters", 10m, 1, "centimeter", "centimetre", "centimetres");

            private static readonly Unit[] All = { IN, CM };

            private readonly string _name;
            private readonly string _abbreviation;
            private readonly string _displayName;
            private readonly string[] _aliases;

            private Unit(string name, string abbreviation, string displayName, decimal millimetresPerUnit, int decimals, params string[] aliases)
            {
                _name = name;
                _abbreviation = abbreviation;
                _displayName = displayName;
                MillimetresPerUnit = millimetresPerUnit;
                Decimals = decimals;
                _aliases = aliases;
            }

            internal decimal MillimetresPerUnit { get; }

            internal int Decimals { get; }

            public static Unit[] values() => (Unit[])All.Clone();

            /// <summary>A unit written after a number: name, abbreviation, display name or a usual spelling, in any case, with or without a dot.</summary>
            internal static Unit ofText(string text)
            {
                var key = text.Trim().TrimEnd('.').Trim();
                return All.FirstOrDefault(u => new[] { u._name, u._abbreviation, u._displayName }.Concat(u._aliases)
                    .Any(alias => string.Equals(alias, key, StringComparison.OrdinalIgnoreCase) || string.Equals(alias + "s", key, StringComparison.OrdinalIgnoreCase)));
            }

            public string getAbbreviation() => _abbreviation;

            public override string ToString() => _name;
        }
    }
}
