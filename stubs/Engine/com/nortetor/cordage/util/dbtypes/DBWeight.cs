// Stand-in for the shipping engine (com.nortetor.*): a weight (kept in grams) that may be unset, read and shown in weight units.
using System;
using System.Linq;

namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBWeight : DBType
    {
        public static readonly DBWeight UNSET = new DBWeight(null);

        /// <summary>Grams.</summary>
        private readonly decimal? _grams;

        private DBWeight(decimal? grams)
        {
            _grams = grams;
        }

        public static DBWeight of() => UNSET;

        /// <summary>From the engine's stored number: decimilligrams (1/10000 g).</summary>
        public static DBWeight of(long decimilligrams) => new DBWeight(decimilligrams / 10000m);

        /// <summary>Whole pounds.</summary>
        public static DBWeight of(int pounds) => of(pounds, Unit.LB);

        public static DBWeight of(int value, Unit unit) => new DBWeight(value * Grams(unit));

        public static DBWeight of(double value, Unit unit) => new DBWeight((decimal)value * Grams(unit));

        /// <summary>An unset or null number gives an unset weight.</summary>
        public static DBWeight of(DBDecimal value, Unit unit) => value == null || !value.isSet() ? UNSET : new DBWeight(value.Value.Value * Grams(unit));

        /// <summary>As parse(value, Unit.LB).</summary>
        public static DBWeight of(string value) => parse(value, Unit.LB);

        /// <summary>
        /// Reads a number with an optional unit ("1.5", "1.5 lbs", "24 oz", "2 KG."); without a unit the given one is meant.
        /// Null or blank text gives an unset weight; a bad number or unit throws NumberFormatException (an IllegalArgumentException).
        /// </summary>
        public static DBWeight parse(string value, Unit unit)
        {
            if (string.IsNullOrWhiteSpace(value)) return UNSET;
            var number = DBNumbers.SplitNumberAndUnit(value, out var unitText);
            if (unitText.Length > 0)
            {
                unit = Unit.ofText(unitText) ?? throw new java.lang.NumberFormatException("Unknown weight unit: \"" + unitText + "\"");
            }
            return new DBWeight(number * Grams(unit));
        }

        public override bool isSet() => _grams != null;

        public bool isZero() => _grams == 0m;

        /// <summary>Unset when the weight is unset.</summary>
        public DBDecimal asDBDecimal(Unit unit) => DBDecimal.FromDecimal(In(unit));

        /// <summary>Zero when unset.</summary>
        public double doubleValue(Unit unit) => (double)(In(unit) ?? 0m);

        /// <summary>An unset side adds nothing.</summary>
        public DBWeight add(DBWeight other) => other == null || !other.isSet() ? this : !isSet() ? other : new DBWeight(_grams + other._grams);

        public DBWeight multiply(long factor) => isSet() ? new DBWeight(_grams * factor) : UNSET;

        /// <summary>A zero divisor throws ArithmeticException.</summary>
        public DBWeight divide(int divisor) => isSet() ? new DBWeight(DBDecimal.Divide(_grams.Value, divisor)) : UNSET;

        /// <summary>The number in the unit, without trailing zeros; empty when unset.</summary>
        public string toString(Unit unit) => toString(unit, "");

        public string toString(Unit unit, string def) => isSet() ? DBNumbers.FormatTrimmed(DBNumbers.Round(In(unit).Value, 4)) : def;

        /// <summary>The number in the unit with exactly scale decimals; empty when unset.</summary>
        public string toStringWithDecimals(Unit unit, int scale) => toStringWithDecimals(unit, scale, "");

        public string toStringWithDecimals(Unit unit, int scale, string def) => isSet() ? DBNumbers.Format(In(unit).Value, scale) : def;

        /// <summary>The number in the unit with the unit's usual decimals (lb 2, oz 1, kg 3, g 0); empty when unset.</summary>
        public string toStringWithUnitDecimals(Unit unit) => toStringWithUnitDecimals(unit, "");

        public string toStringWithUnitDecimals(Unit unit, string def) => toStringWithDecimals(unit, unit.Decimals, def);

        /// <summary>"1.50 lbs".</summary>
        public string toStringWithDecimalsAndUnit(Unit unit, string def) => isSet() ? toStringWithUnitDecimals(unit) + " " + unit.getAbbreviation() : def;

        /// <summary>Pounds to 6 decimals, without trailing zeros ("0.0625 lbs"), which of(string) reads back.</summary>
        protected override string format() => DBNumbers.FormatTrimmed(DBNumbers.Round(In(Unit.LB).Value, 6)) + " " + Unit.LB.getAbbreviation();

        protected override int compareSet(DBType other) => _grams.Value.CompareTo(((DBWeight)other)._grams.Value);

        protected override int hashSet() => _grams.Value.GetHashCode();

        private decimal? In(Unit unit) => _grams / Grams(unit);

        private static decimal Grams(Unit unit) => (unit ?? throw new java.lang.NullPointerException("unit")).GramsPerUnit;

        public sealed class Unit
        {
            public static readonly Unit LB = new Unit("LB", "lbs", "Pounds", 453.59237m, 2, "lb", "pound");
            public static readonly Unit OZ = new Unit("OZ", "oz", "Ounces", 28.349523125m, 1, "ounce");
            public static readonly Unit KG = new Unit("KG", "kg", "Kilograms", 1000m, 3, "kilogram", "kgs");
            public static readonly Unit G = new Unit("G", "g", "Grams", 1m, 0, "gram", "gr");

            private static readonly Unit[] All = { LB, OZ, KG, G };

            private readonly string _name;
            private readonly string _abbreviation;
            private readonly string _displayName;
            private readonly string[] _aliases;

            private Unit(string name, string abbreviation, string displayName, decimal gramsPerUnit, int decimals, params string[] aliases)
            {
                _name = name;
                _abbreviation = abbreviation;
                _displayName = displayName;
                GramsPerUnit = gramsPerUnit;
                Decimals = decimals;
                _aliases = aliases;
            }

            internal decimal GramsPerUnit { get; }

            internal int Decimals { get; }

            public static Unit[] values() => (Unit[])All.Clone();

            /// <summary>The units offered to the user.</summary>
            public static Unit[] getVisibleWeightUnits() => values();

            /// <summary>Null when no unit has that display name.</summary>
            public static Unit ofDisplayName(string displayName) =>
                All.FirstOrDefault(u => string.Equals(u._displayName, displayName, StringComparison.OrdinalIgnoreCase));

            /// <summary>A unit written after a number: name, abbreviation, display name or a usual spelling, in any case, singular or plural, with or without a dot.</summary>
            internal static Unit ofText(string text)
            {
                var key = text.Trim().TrimEnd('.').Trim();
                return All.FirstOrDefault(u => new[] { u._name, u._abbreviation, u._displayName }.Concat(u._aliases)
                    .Any(alias => string.Equals(alias, key, StringComparison.OrdinalIgnoreCase) || string.Equals(alias + "s", key, StringComparison.OrdinalIgnoreCase)));
            }

            public string name() => _name;

            public string getAbbreviation() => _abbreviation;

            public string getDisplayName() => _displayName;

            public override string ToString() => _name;
        }
    }
}
