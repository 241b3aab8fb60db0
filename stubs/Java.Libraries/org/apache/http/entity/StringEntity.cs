// Stand-in for Apache HttpClient/HttpCore (org.apache.http.entity): a body made of a string (UTF-8 bytes).
namespace org.apache.http.entity
{
    public class StringEntity : HttpEntity
    {
        private readonly byte[] _content;

        public StringEntity(string text)
        {
            if (text == null)
            {
                throw new java.lang.IllegalArgumentException("Source string may not be null");
            }
            _content = System.Text.Encoding.UTF8.GetBytes(text);
        }

        public java.io.InputStream getContent()
        {
            return new java.io.ByteArrayInputStream(_content);
        }
    }
}
