// Stand-in for the Java runtime for .NET (java.io): a file or folder named by a path string.
namespace java.io
{
    public class File
    {
        private readonly string _path;

        public File(string path)
        {
            if (path == null)
            {
                throw new java.lang.NullPointerException();
            }
            _path = path;
        }

        public string getPath()
        {
            return _path;
        }

        public string getAbsolutePath()
        {
            // GetFullPath also resolves "." and ".." segments, unlike Java's getAbsolutePath,
            // which keeps them.
            return System.IO.Path.GetFullPath(_path);
        }

        public string getName()
        {
            return System.IO.Path.GetFileName(_path);
        }

        public override bool Equals(object obj)
        {
            return obj is File other && other._path == _path;
        }

        public override int GetHashCode()
        {
            return _path.GetHashCode();
        }

        public override string ToString()
        {
            return _path;
        }
    }
}
