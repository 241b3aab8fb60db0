// Stand-in for Apache HttpClient/HttpCore (org.apache.http.entity): a body made of bytes.
namespace org.apache.http.entity
{
    public class ByteArrayEntity : HttpEntity
    {
        private readonly byte[] _content;

        public ByteArrayEntity(byte[] b)
        {
            if (b == null)
            {
                throw new java.lang.IllegalArgumentException("Source byte array may not be null");
            }
            _content = b;
        }

        // Nothing reads the content type back from the stand-in, so it is not kept.
        public void setContentType(string ctString)
        {
        }

        public java.io.InputStream getContent()
        {
            return new java.io.ByteArrayInputStream(_content);
        }
    }
}
