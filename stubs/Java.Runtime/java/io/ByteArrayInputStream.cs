// Stand-in for the Java runtime for .NET (java.io): an input stream over a byte array.
namespace java.io
{
    public class ByteArrayInputStream : InputStream
    {
        private readonly byte[] _bytes;
        private int _position;

        public ByteArrayInputStream(byte[] bytes)
        {
            _bytes = bytes;
        }

        public override int read()
        {
            return _position < _bytes.Length ? _bytes[_position++] : -1;
        }
    }
}
