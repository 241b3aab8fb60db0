// Stand-in for the shipping engine (com.nortetor.*): an amount of money in a currency (ISO code), which may be unset.
using System;

namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBMoney : DBType
    {
        private const string DefaultCurrency = "USD";

        public static readonly DBMoney UNSET = new DBMoney(null, null);

        private readonly decimal? _amount;
        private readonly string _currency;

        private DBMoney(decimal? amount, string currency)
        {
            _amount = amount;
            _currency = currency;
        }

        public static DBMoney of() => UNSET;

        /// <summary>
        /// Reads "40", "40 USD", "USD 40", "$40.00" or "-12.5 EUR" (no currency means USD). Null or blank text gives
        /// an unset value; other text throws NumberFormatException (an IllegalArgumentException).
        /// </summary>
        public static DBMoney of(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return UNSET;
            var text = value.Trim();
            string currency = null;
            if (text.Length > 3 && char.IsLetter(text[0]) && char.IsLetter(text[1]) && char.IsLetter(text[2]) && !char.IsLetter(text[3]))
            {
                currency = text.Substring(0, 3);
                text = text.Substring(3).Trim();
            }
            else if (text.Length > 3 && char.IsLetter(text[text.Length - 1]) && char.IsLetter(text[text.Length - 2]) && char.IsLetter(text[text.Length - 3]) && !char.IsLetter(text[text.Length - 4]))
            {
                currency = text.Substring(text.Length - 3);
                text = text.Substring(0, text.Length - 3).Trim();
            }
            var negative = text.StartsWith("-", StringComparison.Ordinal);
            if (negative) text = text.Substring(1).TrimStart();
            if (text.StartsWith("$", StringComparison.Ordinal))
            {
                if (currency != null && !currency.Equals("USD", StringComparison.OrdinalIgnoreCase))
                {
                    throw new java.lang.NumberFormatException("Not an amount of money: \"" + value + "\"");
                }
                currency = "USD";
                text = text.Substring(1);
            }
            if (text.StartsWith("-", StringComparison.Ordinal) || text.StartsWith("+", StringComparison.Ordinal))
            {
                throw new java.lang.NumberFormatException("Not an amount of money: \"" + value + "\"");
            }
            var amount = DBNumbers.Parse(text);
            return new DBMoney(negative ? -amount : amount, (currency ?? DefaultCurrency).ToUpperInvariant());
        }

        /// <summary>Same reading as of(string).</summary>
        public static DBMoney fromString(string value) => of(value);

        /// <summary>The amount is read as of(string) does; the currency given wins over one in the text.</summary>
        public static DBMoney of(string value, string currency) => WithCurrency(of(value), currency);

        /// <summary>An unset or null amount gives an unset value.</summary>
        public static DBMoney of(DBDecimal amount, string currency) =>
            amount == null || !amount.isSet() ? UNSET : new DBMoney(amount.Value, Currency(currency));

        public static DBMoney of(java.math.BigDecimal amount, string currency) => of(DBDecimal.of(amount), currency);

        public override bool isSet() => _amount != null;

        public bool isZero() => _amount == 0m;

        public bool isUSD() => "USD".Equals(_currency, StringComparison.OrdinalIgnoreCase);

        /// <summary>Null when unset.</summary>
        public string getCurrency() => _currency;

        /// <summary>Unset when the money is unset.</summary>
        public DBDecimal getAmount() => DBDecimal.FromDecimal(_amount);

        /// <summary>The amount with two decimals and no currency ("40.00").</summary>
        public string getAmountString(string def) => isSet() ? DBNumbers.Format(_amount.Value, 2) : def;

        /// <summary>"40.00 USD".</summary>
        protected override string format() => DBNumbers.Format(_amount.Value, 2) + " " + _currency;

        protected override int compareSet(DBType other)
        {
            var money = (DBMoney)other;
            var byCurrency = string.CompareOrdinal(_currency, money._currency);
            return byCurrency != 0 ? byCurrency : _amount.Value.CompareTo(money._amount.Value);
        }

        protected override int hashSet() => _amount.Value.GetHashCode() ^ _currency.GetHashCode();

        /// <summary>An unset side adds nothing; set sides in different currencies throw IllegalArgumentException.</summary>
        public DBMoney add(DBMoney other)
        {
            if (other == null || !other.isSet()) return this;
            if (!isSet()) return other;
            return new DBMoney(_amount.Value + other._amount.Value, SameCurrency(other));
        }

        public DBMoney substract(DBMoney other)
        {
            if (other == null || !other.isSet()) return this;
            if (!isSet()) return new DBMoney(-other._amount.Value, other._currency);
            return new DBMoney(_amount.Value - other._amount.Value, SameCurrency(other));
        }

        /// <summary>Rounded half up to cents; unset when either side is unset.</summary>
        public DBMoney multiply(DBDecimal factor) =>
            isSet() && factor.isSet() ? new DBMoney(DBNumbers.Round(_amount.Value * factor.Value.Value, 2), _currency) : UNSET;

        /// <summary>Rounded half up to cents; unset when either side is unset; a zero divisor throws ArithmeticException.</summary>
        public DBMoney divide(DBDecimal divisor) =>
            isSet() && divisor.isSet() ? new DBMoney(DBNumbers.Round(DBDecimal.Divide(_amount.Value, divisor.Value.Value), 2), _currency) : UNSET;

        /// <summary>False when either side is unset; set sides in different currencies throw IllegalArgumentException.</summary>
        public bool isLessThan(DBMoney other) => isSet() && other.isSet() && SameCurrency(other) != null && _amount.Value < other._amount.Value;

        public bool isMoreThan(DBMoney other) => isSet() && other.isSet() && SameCurrency(other) != null && _amount.Value > other._amount.Value;

        private string SameCurrency(DBMoney other)
        {
            if (!string.Equals(_currency, other._currency, StringComparison.Ordinal))
            {
                throw new java.lang.IllegalArgumentException("Currencies differ: " + _currency + " and " + other._currency);
            }
            return _currency;
        }

        private static DBMoney WithCurrency(DBMoney money, string currency) =>
            money.isSet() ? new DBMoney(money._amount, Currency(currency)) : money;

        private static string Currency(string currency) => string.IsNullOrWhiteSpace(currency) ? DefaultCurrency : currency.Trim().ToUpperInvariant();
    }
}
