// Stand-in for the Java runtime for .NET (java.io): a source of bytes read one at a time.
namespace java.io
{
    public abstract class InputStream
    {
        /// <summary>The next byte (0..255), or -1 at the end.</summary>
        public abstract int read();
    }
}
