using System.ComponentModel;
using System.Windows.Data;

namespace ReadyShipper.Windows
{
    public static class Binder
    {
        /// <summary>
        /// The current value of the source property a binding points at, read from the source
        /// object rather than from the target. Null when the binding has not resolved its source.
        /// </summary>
        public static object GetValue(BindingExpression expression)
        {
            var source = expression?.ResolvedSource;
            var propertyName = expression?.ResolvedSourcePropertyName;
            if (source == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            // TypeDescriptor also sees properties that a source adds at run time.
            return TypeDescriptor.GetProperties(source)[propertyName]?.GetValue(source);
        }
    }
}
