// Stand-in for the Java runtime for .NET (java.math): Java's decimal number over a .NET decimal (keeps its scale, 0..28).
using System.Globalization;

namespace java.math
{
    public sealed class BigDecimal
    {
        private static readonly System.Numerics.BigInteger MaxMagnitude = (System.Numerics.BigInteger.One << 96) - 1;

        private readonly decimal _value;

        private BigDecimal(decimal value)
        {
            _value = value;
        }

        public BigDecimal(string value)
        {
            if (value == null || !decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _value))
            {
                throw new java.lang.NumberFormatException("For input string: \"" + value + "\"");
            }
        }

        /// <summary>The value unscaledValue × 10^-scale.</summary>
        public BigDecimal(BigInteger unscaledValue, int scale)
        {
            var unscaled = unscaledValue.Value;
            // Java keeps negative scales; here unscaled 5 at scale -2 becomes 500 at scale 0.
            if (scale < 0)
            {
                unscaled *= System.Numerics.BigInteger.Pow(10, -scale);
                scale = 0;
            }
            // Digits past 28 places are cut toward zero (123456 at scale 30 becomes 1234 at scale
            // 28); Java keeps them.
            if (scale > 28)
            {
                unscaled /= System.Numerics.BigInteger.Pow(10, scale - 28);
                scale = 28;
            }
            var magnitude = System.Numerics.BigInteger.Abs(unscaled);
            // Java has no such bound; magnitudes above 2^96 - 1 throw here.
            if (magnitude > MaxMagnitude)
            {
                throw new java.lang.ArithmeticException("Value out of range of the decimal stand-in");
            }
            _value = new decimal(
                (int)(uint)(magnitude & uint.MaxValue),
                (int)(uint)((magnitude >> 32) & uint.MaxValue),
                (int)(uint)(magnitude >> 64),
                unscaled.Sign < 0,
                (byte)scale);
        }

        public BigDecimal negate()
        {
            return new BigDecimal(-_value);
        }

        public int scale()
        {
            return (decimal.GetBits(_value)[3] >> 16) & 0xFF;
        }

        public int signum()
        {
            return System.Math.Sign(_value);
        }

        public BigInteger unscaledValue()
        {
            var bits = decimal.GetBits(_value);
            var magnitude = ((System.Numerics.BigInteger)(uint)bits[2] << 64)
                            | ((System.Numerics.BigInteger)(uint)bits[1] << 32)
                            | (uint)bits[0];
            return new BigInteger(_value < 0 ? -magnitude : magnitude);
        }

        public float floatValue()
        {
            return (float)_value;
        }

        public string toString()
        {
            return _value.ToString(CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return toString();
        }

        public override bool Equals(object obj)
        {
            return obj is BigDecimal other && other._value == _value && other.scale() == scale();
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }
    }
}
