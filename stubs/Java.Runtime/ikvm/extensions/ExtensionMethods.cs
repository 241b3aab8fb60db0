// Stand-in for the Java runtime for .NET (ikvm.extensions): Java's object and string methods offered to .NET objects and strings.
namespace ikvm.extensions
{
    public static class ExtensionMethods
    {
        public static string toString(this object obj)
        {
            if (obj == null)
            {
                throw new java.lang.NullPointerException();
            }
            return obj.ToString();
        }

        public static bool isEmpty(this string s)
        {
            if (s == null)
            {
                throw new java.lang.NullPointerException();
            }
            return s.Length == 0;
        }

        public static string toUpperCase(this string s)
        {
            if (s == null)
            {
                throw new java.lang.NullPointerException();
            }
            // "ß" stays as it is here, while Java's toUpperCase turns it into "SS".
            return s.ToUpper(System.Globalization.CultureInfo.CurrentCulture);
        }

        public static bool contains(this string s, string part)
        {
            if (s == null || part == null)
            {
                throw new java.lang.NullPointerException();
            }
            return s.IndexOf(part, System.StringComparison.Ordinal) >= 0;
        }

        public static bool equalsIgnoreCase(this string s, string other)
        {
            if (s == null)
            {
                throw new java.lang.NullPointerException();
            }
            return other != null && string.Equals(s, other, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
