// Stand-in for the Java runtime for .NET (java.lang): a Java class object over a .NET type.
namespace java.lang
{
    public sealed class Class
    {
        private readonly System.Type _type;

        private Class(System.Type type)
        {
            _type = type;
        }

        public static implicit operator Class(System.Type type)
        {
            return type == null ? null : new Class(type);
        }

        public string getName()
        {
            return _type.FullName;
        }

        public string getSimpleName()
        {
            return _type.Name;
        }

        /// <summary>Whether a value of the other class is also a value of this one (the same class, a subclass or an implementation).</summary>
        public bool isAssignableFrom(Class other)
        {
            return other != null && _type.IsAssignableFrom(other._type);
        }

        public override bool Equals(object obj)
        {
            return obj is Class other && other._type == _type;
        }

        public override int GetHashCode()
        {
            return _type.GetHashCode();
        }

        public override string ToString()
        {
            return "class " + getName();
        }
    }
}
