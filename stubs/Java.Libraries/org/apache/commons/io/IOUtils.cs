// Stand-in for Apache Commons IO (org.apache.commons.io): reads a whole input stream as text (UTF-8).
namespace org.apache.commons.io
{
    public static class IOUtils
    {
        public static string toString(java.io.InputStream input)
        {
            var bytes = new System.IO.MemoryStream();
            int b;
            while ((b = input.read()) != -1)
            {
                bytes.WriteByte((byte)b);
            }
            return System.Text.Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
