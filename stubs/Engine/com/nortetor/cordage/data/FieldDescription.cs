// Stand-in for the shipping engine (com.nortetor.*): describes one editable field of an order or box (its property, parent field and choice list).
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace com.nortetor.cordage.data
{
    public class FieldDescription
    {
        // Values of fields the entry has no getX()/setX(..) for, kept per entry.
        private static readonly ConditionalWeakTable<object, Dictionary<string, object>> otherValues =
            new ConditionalWeakTable<object, Dictionary<string, object>>();

        private readonly string _propertyName;
        private readonly FieldDescription _parent;
        private readonly object[] _options;

        /// <summary>A field of the entry (or of the parent field's value); options, its choice list, if it has one.</summary>
        public FieldDescription(string propertyName, FieldDescription parent = null, params object[] options)
        {
            _propertyName = propertyName;
            _parent = parent;
            _options = options;
        }

        public string getName() => _propertyName;

        public string getPropertyName() => _propertyName;

        /// <summary>The name of the field's column (its property name).</summary>
        public string getDbColumn() => _propertyName;

        /// <summary>The label: the property name as words ("dropOffType" gives "Drop off type").</summary>
        public string getDisplayName()
        {
            var words = System.Text.RegularExpressions.Regex.Replace(_propertyName, "(?<=[a-z0-9])([A-Z])", " $1").ToLowerInvariant();
            return char.ToUpperInvariant(words[0]) + words.Substring(1);
        }

        public string getToolTip() => getDisplayName();

        /// <summary>Null: the engine's own fields are not custom fields.</summary>
        public string getCustomFieldKey() => null;

        public bool isEnabled(object entry) => true;

        /// <summary>The values the field may take for the entry: its choice list, none for a field without one.</summary>
        public java.util.List getOptions(object entry) => new java.util.ArrayList(_options);

        /// <summary>The value on the entry, or on the parent field's value when there is one.</summary>
        public object getValue(object entry)
        {
            var owner = Owner(entry);
            if (owner == null)
            {
                return null;
            }
            var getter = Method(owner, "get", 0) ?? Method(owner, "is", 0);
            if (getter != null)
            {
                return getter.Invoke(owner, null);
            }
            lock (otherValues)
            {
                return otherValues.TryGetValue(owner, out var values) && values.TryGetValue(_propertyName, out var value) ? value : null;
            }
        }

        /// <summary>The stand-in has no profile or account defaults: the entry's own value.</summary>
        public object getEffectiveValue(object entry) => getValue(entry);

        public void setValue(object entry, object value)
        {
            var owner = Owner(entry);
            if (owner == null)
            {
                return;
            }
            var setter = Method(owner, "set", 1);
            if (setter != null && (value == null || setter.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                setter.Invoke(owner, new[] { value });
                return;
            }
            lock (otherValues)
            {
                otherValues.GetOrCreateValue(owner)[_propertyName] = value;
            }
        }

        /// <summary>A builder for a changed copy of this description.</summary>
        public Builder copy() => new Builder(_propertyName, _parent, _options);

        private object Owner(object entry) => _parent == null || entry == null ? entry : _parent.getValue(entry) ?? entry;

        private MethodInfo Method(object owner, string prefix, int parameters)
        {
            var name = prefix + char.ToUpperInvariant(_propertyName[0]) + _propertyName.Substring(1);
            foreach (var method in owner.GetType().GetMethods())
            {
                if (method.Name == name && method.GetParameters().Length == parameters)
                {
                    return method;
                }
            }
            return null;
        }

        public class Builder
        {
            private readonly string _propertyName;
            private FieldDescription _parent;
            private readonly object[] _options;

            internal Builder(string propertyName, FieldDescription parent, object[] options)
            {
                _propertyName = propertyName;
                _parent = parent;
                _options = options;
            }

            /// <summary>With a null parent the field is read and written on the order itself.</summary>
            public Builder setParent(FieldDescription parent)
            {
                _parent = parent;
                return this;
            }

            public FieldDescription build() => new FieldDescription(_propertyName, _parent, _options);
        }
    }
}
