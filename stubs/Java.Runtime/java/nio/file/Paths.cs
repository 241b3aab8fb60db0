// Stand-in for the Java runtime for .NET (java.nio.file): makes a Path from a path string.
namespace java.nio.file
{
    public static class Paths
    {
        public static Path get(string path)
        {
            if (path == null)
            {
                throw new java.lang.NullPointerException();
            }
            // The text is kept as given; Java normalizes separators and throws
            // InvalidPathException for invalid characters.
            return new StringPath(path);
        }

        private sealed class StringPath : Path
        {
            private readonly string _path;

            public StringPath(string path)
            {
                _path = path;
            }

            public java.io.File toFile()
            {
                return new java.io.File(_path);
            }

            public override bool Equals(object obj)
            {
                return obj is StringPath other && other._path == _path;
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
}
