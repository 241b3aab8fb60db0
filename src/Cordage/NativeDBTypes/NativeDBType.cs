/*
 * Base class for the wrappers. It holds one readonly reference to a Cordage DBType and passes set
 * state, text, equality, hashing and ordering to it. All six comparison operators go through
 * CompareTo, so == on two wrappers means compareTo returned zero, not that equals holds. A null
 * left operand throws in every operator.
 */
using com.nortetor.cordage.util.dbtypes;
using System;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    public abstract class NativeDBType<T> : IComparable, INativeDBType
        where T : DBType
    {
        protected readonly T _value;


        public T CordageValue => _value;


        public bool IsSet => _value.isSet();


        /// <summary>
        /// The value is stored without a null check.
        /// </summary>
        protected NativeDBType(T value)
        {
            _value = value;
        }


        public static bool operator ==(NativeDBType<T> value1, NativeDBType<T> value2) => value1.CompareTo(value2) == 0;
        public static bool operator !=(NativeDBType<T> value1, NativeDBType<T> value2) => value1.CompareTo(value2) != 0;
        public static bool operator <(NativeDBType<T> value1, NativeDBType<T> value2) => value1.CompareTo(value2) < 0;
        public static bool operator <=(NativeDBType<T> value1, NativeDBType<T> value2) => value1.CompareTo(value2) <= 0;
        public static bool operator >(NativeDBType<T> value1, NativeDBType<T> value2) => value1.CompareTo(value2) > 0;
        public static bool operator >=(NativeDBType<T> value1, NativeDBType<T> value2) => value1.CompareTo(value2) >= 0;


        public override string ToString() => _value.toString();

        public override bool Equals(object obj) => _value.equals((obj as NativeDBType<T>)?.CordageValue ?? obj);

        public override int GetHashCode() => _value.hashCode();


        /// <summary>
        /// For any other object, including null or a wrapper with a different type argument, this
        /// instance counts as greater and 1 is returned.
        /// </summary>
        public int CompareTo(object obj) => obj is NativeDBType<T> dbValue ? _value.compareTo(dbValue.CordageValue) : 1;
    }
}
