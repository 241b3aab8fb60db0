// Stand-in for the Java runtime for .NET (java.math): Java's arbitrary-precision integer over System.Numerics.BigInteger.
using System.Globalization;

namespace java.math
{
    public sealed class BigInteger
    {
        private readonly System.Numerics.BigInteger _value;

        internal BigInteger(System.Numerics.BigInteger value)
        {
            _value = value;
        }

        public BigInteger(string value)
        {
            if (value == null || !System.Numerics.BigInteger.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out _value))
            {
                throw new java.lang.NumberFormatException("For input string: \"" + value + "\"");
            }
        }

        /// <summary>Reads a big-endian two's-complement number, as Java does.</summary>
        public BigInteger(byte[] bigEndianTwosComplement)
        {
            if (bigEndianTwosComplement.Length == 0)
            {
                throw new java.lang.NumberFormatException("Zero length BigInteger");
            }
            var littleEndian = (byte[])bigEndianTwosComplement.Clone();
            System.Array.Reverse(littleEndian);
            _value = new System.Numerics.BigInteger(littleEndian);
        }

        internal System.Numerics.BigInteger Value => _value;

        public BigInteger abs()
        {
            return new BigInteger(System.Numerics.BigInteger.Abs(_value));
        }

        public BigInteger multiply(BigInteger other)
        {
            return new BigInteger(_value * other._value);
        }

        public BigInteger pow(int exponent)
        {
            if (exponent < 0)
            {
                throw new java.lang.ArithmeticException("Negative exponent");
            }
            return new BigInteger(System.Numerics.BigInteger.Pow(_value, exponent));
        }

        /// <summary>The shortest big-endian two's-complement bytes, as Java gives them.</summary>
        public byte[] toByteArray()
        {
            var bytes = _value.ToByteArray();
            System.Array.Reverse(bytes);
            return bytes;
        }

        public override bool Equals(object obj)
        {
            return obj is BigInteger other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
