// Stand-in for the shipping engine (com.nortetor.*): base of every DB value type, a value that may be unset.
namespace com.nortetor.cordage.util.dbtypes
{
    public abstract class DBType
    {
        public abstract bool isSet();

        /// <summary>The text of a set value.</summary>
        protected abstract string format();

        /// <summary>Compares two set values of the same type.</summary>
        protected abstract int compareSet(DBType other);

        protected abstract int hashSet();

        /// <summary>An unset value gives an empty text.</summary>
        public virtual string toString() => toString("");

        public string toString(string def) => isSet() ? format() : def;

        /// <summary>Equal when both are of the same type and both unset or holding the same value.</summary>
        public virtual bool equals(object obj)
        {
            var other = obj as DBType;
            if (other == null || other.GetType() != GetType()) return false;
            if (!isSet() || !other.isSet()) return isSet() == other.isSet();
            return compareSet(other) == 0;
        }

        /// <summary>True when this is the name of the ship type (the order's ship type is kept by name).</summary>
        public bool equals(com.nortetor.cordage.orders.ShipType shipType) => shipType != null && isSet() && toString() == shipType.getName();

        public virtual int hashCode() => isSet() ? hashSet() : 0;

        /// <summary>Unset sorts before any set value; null and other types sort before this one.</summary>
        public virtual int compareTo(object obj)
        {
            var other = obj as DBType;
            if (other == null || other.GetType() != GetType()) return 1;
            if (!isSet() || !other.isSet()) return isSet().CompareTo(other.isSet());
            return compareSet(other);
        }

        public override bool Equals(object obj) => equals(obj);

        public override int GetHashCode() => hashCode();

        public override string ToString() => toString();
    }
}
