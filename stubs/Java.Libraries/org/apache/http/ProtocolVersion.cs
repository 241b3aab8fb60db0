// Stand-in for Apache HttpClient/HttpCore (org.apache.http): a protocol name with its major and minor version.
namespace org.apache.http
{
    public class ProtocolVersion
    {
        private readonly string _protocol;
        private readonly int _major;
        private readonly int _minor;

        public ProtocolVersion(string protocol, int major, int minor)
        {
            _protocol = protocol;
            _major = major;
            _minor = minor;
        }

        public override string ToString()
        {
            return _protocol + "/" + _major + "." + _minor;
        }
    }
}
