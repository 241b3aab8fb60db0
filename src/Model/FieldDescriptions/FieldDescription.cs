using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Utils;

namespace ReadyShipper.Model.FieldDescriptions
{
    /// <summary>
    /// One field of an engine model entry of type T (an order, a box), as the engine describes
    /// it: its label, hover text, key, whether it applies to a given entry, and how its value is
    /// read and written. Values cross over as the program's own types, converted like every
    /// other engine value (CordageExtensions).
    /// </summary>
    public class FieldDescription<T> : IFieldDescription
    {
        private readonly com.nortetor.cordage.data.FieldDescription _description;

        public FieldDescription(com.nortetor.cordage.data.FieldDescription description)
        {
            _description = description.CheckNotNull(nameof(description));
        }

        public string DisplayName => _description.getDisplayName();

        public string ToolTip => _description.getToolTip();

        /// <summary>
        /// The engine's key of the field, the name its change notices use.
        /// </summary>
        public string PropertyName => _description.getName();

        /// <summary>
        /// The key of a custom field; null for a regular one.
        /// </summary>
        public string CustomFieldKey => _description.getCustomFieldKey();

        /// <summary>
        /// The value as type C. With effectiveValue, the value the engine uses for the entry,
        /// which may come from its profile or account instead of the entry itself.
        /// </summary>
        public C GetValue<C>(T entity, bool effectiveValue)
        {
            var value = effectiveValue ? _description.getEffectiveValue(entity) : _description.getValue(entity);

            if (value is C typed)
            {
                return typed;
            }

            return value is DBType dbValue ? CordageExtensions.ToNativeType<C>(dbValue) : UtilsHelper.GetNotSetValue<C>();
        }

        public void SetValue<C>(T entity, C value)
        {
            _description.setValue(entity, value is DBType || value == null ? (object)value : CordageExtensions.ToCordageType(value));
        }

        /// <summary>
        /// False when the field does not apply to the entry, e.g. for its ship type.
        /// </summary>
        public bool IsEnabled(T entity)
        {
            return _description.isEnabled(entity);
        }

        /// <summary>
        /// The values the field may take for the entry, as text.
        /// </summary>
        public IEnumerable<string> GetOptions(T entity)
        {
            return _description.getOptions(entity).ToNativeList<object>().Select(option => option.ToString()).ToList();
        }
    }
}
