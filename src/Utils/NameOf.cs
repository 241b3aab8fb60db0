using System;
using System.Linq.Expressions;

namespace ReadyShipper.Utils
{
    /// <summary>
    /// Names of T's members taken from lambdas, so a rename is caught by the compiler.
    /// </summary>
    public static class NameOf<T>
    {
        /// <summary>
        /// "Class.Property", e.g. "Order.ShipVia" for NameOf&lt;Order&gt;.PropertyWithClass(o =&gt; o.ShipVia).
        /// </summary>
        public static string PropertyWithClass<TProperty>(Expression<Func<T, TProperty>> property)
        {
            return $"{typeof(T).Name}.{Property(property)}";
        }

        private static string Property<TProperty>(Expression<Func<T, TProperty>> property)
        {
            // A value-type property is wrapped in a Convert node when TProperty is wider.
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }

            throw new ArgumentException($"'{property}' does not name a member of {typeof(T).Name}.", nameof(property));
        }
    }
}
