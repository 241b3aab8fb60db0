/*
 * Checks the program's DB value wrappers and the CordageExtensions conversions case by case. Round
 * trips must keep the value and its decimal scale, text input reads a comma as the point and bad
 * text as unset, and unset stays distinct from zero and from empty. A conversion from an unset
 * value or to a mismatched kind gives null or the type's default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using com.nortetor.cordage.legacyupsonline;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper;
using ReadyShipper.Cordage.NativeDBTypes;
using Xunit;

namespace Shipping.Tests
{
    /// <summary>
    /// The program's wrappers over the engine's DB values and the conversions between engine and
    /// .NET values (CordageExtensions).
    /// </summary>
    public class DBValueTests
    {
        // Job: a .NET decimal goes into an engine decimal and is read back unchanged, scale included.
        [Theory]
        [InlineData("1.50")]
        [InlineData("-0.0000000000000000000000000001")]
        [InlineData("5.7142857142857142857142857143")]
        [InlineData("-79228162514264337593543950335")]
        public void Decimal_ThroughNativeDBDecimal_ComesBackUnchanged(string text)
        {
            // The cases cover a trailing zero (scale 2), the smallest nonzero magnitude at scale
            // 28, a value using all 29 significant digits, and decimal.MinValue, so the round trip
            // has to keep scale and the full magnitude.
            var value = decimal.Parse(text, CultureInfo.InvariantCulture);

            var back = new NativeDBDecimal(value).AsDecimal();

            // Text is compared rather than decimals because decimal equality ignores scale: 1.50m
            // equals 1.5m, but their strings differ.
            Assert.Equal(text, back?.ToString(CultureInfo.InvariantCulture));
        }

        [Theory]
        [InlineData(" 1,5 ", "1.5")]
        [InlineData("abc", null)]
        [InlineData(null, null)]
        public void NativeDBDecimal_FromText_ReadsACommaAsThePointAndBadTextAsUnset(string text, string expected)
        {
            // The text is trimmed and its comma read as the point, so " 1,5 " gives 1.5; text that
            // is no number, or null, gives an unset value, which casts to a null decimal?.
            var value = new NativeDBDecimal(text);

            Assert.Equal(expected, ((decimal?)value)?.ToString(CultureInfo.InvariantCulture));
        }

        [Fact]
        public void NativeDBDecimal_NoValue_StaysApartFromZero()
        {
            NativeDBDecimal none = (decimal?)null;
            // Both come through the implicit conversion from decimal?: null must give unset while
            // 0 gives a set zero.
            NativeDBDecimal zero = (decimal?)0m;

            Assert.False(none.IsSet);
            Assert.Null((decimal?)none);
            Assert.True(zero.IsSet);
            Assert.Equal(0m, (decimal?)zero);
            // Arithmetic with a plain number reads an unset value as zero.
            Assert.Equal(2m, (decimal?)(NativeDBDecimal.UNSET + 2m));
        }

        [Fact]
        public void NativeDBType_Operators_CompareTheWrappedValues()
        {
            var one = new NativeDBDecimal(1m);
            var sameOne = new NativeDBDecimal(1.00m);
            var two = new NativeDBDecimal(2m);

            Assert.True(one == sameOne);
            Assert.True(one < two && two >= one && one != two);
            // 1m and 1.00m count as equal and hash alike, so the set keeps one of them.
            Assert.Single(new HashSet<NativeDBDecimal> { one, sameOne });
            // Against a string, even one spelling the same number, CompareTo gives 1 rather than
            // 0.
            Assert.Equal(1, one.CompareTo("1"));
        }

        [Fact]
        public void NativeDBString_ComparedWithText_UnsetEqualsOnlyNull()
        {
            // The unset string matches only a null string and the empty one matches ""; equality
            // with the engine's DBString goes by text and is case-sensitive.
            Assert.True(NativeDBString.UNSET == (string)null);
            Assert.False(NativeDBString.UNSET == "");
            Assert.True(NativeDBString.EMPTY == "");
            Assert.True("abc" == new NativeDBString("abc"));
            Assert.True(new NativeDBString("abc").Equals(DBString.of("abc")));
            Assert.False(new NativeDBString("abc").Equals(new NativeDBString("ABC")));
        }

        [Fact]
        public void NativeDBString_IgnoreCaseHelpers_MatchAnyCaseAndNeverMatchUnset()
        {
            var text = new NativeDBString("Priority Mail");

            Assert.True(text.EqualsIgnoreCase("PRIORITY MAIL"));
            Assert.True(text.ContainsIgnoreCase(new NativeDBString("mail")));
            // An unset value on either side never matches, but a null NativeDBString argument
            // throws rather than giving false.
            Assert.False(text.ContainsIgnoreCase(NativeDBString.UNSET));
            Assert.False(NativeDBString.UNSET.ContainsIgnoreCase("mail"));
            Assert.Throws<ArgumentNullException>(() => text.EqualsIgnoreCase((NativeDBString)null));
        }

        [Theory]
        [InlineData("1,5", "1.5")]
        [InlineData(" 2 ", "2")]
        [InlineData("heavy", null)]
        [InlineData(null, null)]
        public void NativeDBWeight_FromTextInAUnit_ReadsACommaAsThePointAndBadTextAsUnset(string text, string expectedPounds)
        {
            // The text is read in pounds under the same rules as decimals, so "1,5" is 1.5 lb.
            var weight = new NativeDBWeight(text, DBWeight.Unit.LB);

            Assert.Equal(expectedPounds, weight.ToString(DBWeight.Unit.LB, null));
        }

        [Fact]
        public void NativeDBMoney_FromADecimal_KeepsAmountAndCurrencyThroughArithmetic()
        {
            var price = new NativeDBMoney(12.5m, "USD");

            // Adding two amounts in one currency keeps that currency; a null currency throws at
            // construction.
            var total = price + new NativeDBMoney(0.25m, "USD");

            Assert.Equal(12.75m, (decimal?)total.Amount);
            Assert.Equal("USD", total.Currency);
            Assert.True(total > price && price < total);
            Assert.Throws<ArgumentNullException>(() => new NativeDBMoney(1m, null));
        }

        [Fact]
        public void NativeDBDate_DateTime_ComesBackWithItsWallClockFields()
        {
            // The 250 ms are part of the check, so milliseconds must survive the trip.
            var when = new DateTime(2024, 3, 5, 14, 30, 15, 250);

            var date = new NativeDBDate(when);

            Assert.Equal(when, date.CordageValue.ToNativeNullableDateTime());
            // A null DateTime gives an unset date, which the nullable reader gives back as null;
            // the non-nullable reader throws on unset.
            Assert.Null(new NativeDBDate((DateTime?)null).CordageValue.ToNativeNullableDateTime());
            Assert.Throws<ArgumentNullException>(() => DBDate.UNSET.ToNativeDateTime());
        }

        // Job: a UPS on-call pickup time typed in the inspector is set on the order and kept by the
        // engine's order as a time of day; a cleared one is unset.
        [Fact]
        public void UpsPickupTime_SetOnTheOrder_IsKeptByTheEngineOrder()
        {
            var cordageOrder = new com.nortetor.cordage.orders.Order();
            // The model order gets the engine order as its _source field, so its setter writes
            // through to it, and the value is read back through the UPS field description.
            var order = Shipping.Tests.DataTestSupport.Bare<ReadyShipper.Model.Order>(("_source", cordageOrder));

            order.UpsOnCallPickupEarliestTimeReady = new TimeSpan(9, 30, 15);
            // The engine keeps it as a time of day, printed as hours, minutes and seconds.
            Assert.Equal("09:30:15", ((DBTimeOfDay)UPSOrder.getOnCallPickupEarliestTimeReadyFieldDescription().getValue(cordageOrder)).toString());

            order.UpsOnCallPickupEarliestTimeReady = null;
            Assert.False(((DBTimeOfDay)UPSOrder.getOnCallPickupEarliestTimeReadyFieldDescription().getValue(cordageOrder)).isSet());
        }

        // Job: a field value crosses from .NET into the engine and back (FieldDescription, address fields).
        [Fact]
        public void ToCordageTypeThenToNativeType_GivesTheValueBack()
        {
            // Each value goes into an engine value and comes back as the same type.
            Assert.Equal(7, RoundTrip<int?>(7));
            Assert.Equal(1234567890123L, RoundTrip<long?>(1234567890123L));
            Assert.Equal(true, RoundTrip<bool?>(true));
            Assert.Equal("abc", RoundTrip("abc"));
            Assert.Equal(1.25m, (decimal?)RoundTrip(new NativeDBDecimal(1.25m)));
        }

        [Fact]
        public void ToNativeType_UnsetOrAnotherKindOfValue_GivesNullOrTheDefault()
        {
            // Unset gives null for a nullable or reference type and the default for a value type;
            // a string holding "7" is not parsed, so it gives null as an int? and as a
            // NativeDBDecimal.
            Assert.Null(DBInt.UNSET.ToNativeType<int?>());
            Assert.Equal(0, DBInt.UNSET.ToNativeType<int>());
            Assert.Null(DBString.of("7").ToNativeType<int?>());
            Assert.False(DBBoolean.UNSET.ToNativeType<bool>());
            Assert.Null(DBString.UNSET.ToNativeType<string>());
            Assert.Null(DBString.of("7").ToNativeType<NativeDBDecimal>());
            // Engine money read as a string matches the text NativeDBMoney gives for the same
            // amount and currency.
            Assert.Equal(new NativeDBMoney(1.5m, "USD").ToString(), DBMoney.of("1.5", "USD").ToNativeType<string>());
        }

        [Fact]
        public void ToCordageType_NullNullable_GivesAnUnsetValue()
        {
            // A null of each nullable type becomes an unset engine value, not a zero or false.
            Assert.False(((bool?)null).ToCordageType().isSet());
            Assert.False(((long?)null).ToCordageType().isSet());
            Assert.False(((int?)null).ToCordageType().isSet());
            Assert.False(((double?)null).ToCordageType().isSet());
        }

        [Fact]
        public void ToCordageType_Double_IsReadTheSameInACultureWithADecimalComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes 1.5 as "1,5"; the weight must still hold 1.5, and the finally block
            // puts the thread's culture back for later tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // A double converts to a weight, read back here in pounds.
                var weight = (DBWeight)1.5d.ToCordageType();

                Assert.Equal(1.5d, weight.doubleValue(DBWeight.Unit.LB));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        private static T RoundTrip<T>(T value)
        {
            return value.ToCordageType().ToNativeType<T>();
        }
    }
}
