/*
 * Wraps a Cordage model object behind bindable properties. Each subclass supplies a
 * MethodsDictionary that maps its property names to get, set and effective-get delegates on the
 * Cordage object. Property accessors reach those delegates through GetCordageField and
 * SetCordageField, using CallerMemberName to supply the key. Change reports from the Cordage side
 * arrive as key paths in CordagePropertyChanged, which looks them up in the dictionary's KvoKeys
 * and raises PropertyChanged for each mapped property.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Reflection;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Extensions;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Cordage.Notifications
{
    /// <summary>
    ///     Model entry with required binding information for xaml
    /// </summary>
    /// <typeparam name="CordageT">Native Cordage model</typeparam>
    /// <typeparam name="NativeT">Self</typeparam>
    public abstract class MappedCordageModelEntry<CordageT, NativeT> : PropertyNotifier<CordageT>, IReadyCloudModelEntry, ICordageDataEntity
        where CordageT : com.nortetor.cordage.model.ModelEntry, new() where NativeT : PropertyNotifier<CordageT>
    {
        /// <summary>
        /// Chains to the source constructor with null, so no Cordage object is given.
        /// </summary>
        public MappedCordageModelEntry() 
			: this(null)
        {
        }

        public MappedCordageModelEntry(CordageT source) : base(source)
        {
        }

        /// <summary>
        /// When non-empty, only key paths starting with this prefix are handled, and the prefix
        /// plus "." is stripped: with prefix "order", "order.shipType" becomes "shipType".
        /// </summary>
        protected abstract string KvoPrefix { get; }
        
        public abstract MethodsDictionary Methods { get; }

        public abstract string Url { get; }

        public virtual void CordagePropertyChanged(string keyPath)
        {
            // A null keyPath with a non-empty prefix also returns here, because the
            // null-conditional result is not true.
            if (!string.IsNullOrEmpty(KvoPrefix) && keyPath?.StartsWith(KvoPrefix) != true)
            {
                return;
            }

            var nativeKeyPath = string.IsNullOrEmpty(KvoPrefix) ? keyPath : keyPath?.Replace(KvoPrefix + ".", string.Empty);
            if (!Methods.KvoKeys.ContainsKey(nativeKeyPath))
            {
                return; // lookup can fail if key is not reverse-KVO' able, i.e. when the setter uses several java calls
            }

			// Find all native properties that are affected by changing cordage property and notify about them
            foreach (var propName in Methods.KvoKeys[nativeKeyPath])
            {
                // One Cordage key can map to several native properties, and each one is notified.
                OnPropertyChanged(propName);
            }
        }

        public delegate C CordageGetMethod<C>(CordageT source);

        public delegate C CordageGetEffectiveMethod<C>(CordageT source);

        public delegate void CordageSetMethod<C>(CordageT source, C value);

        /// <summary>
        /// Gives names to the three tuple items: a plain getter, a setter, and a getter for the
        /// effective value.
        /// </summary>
        public sealed class MethodsEntity<C> : Tuple<CordageGetMethod<C>, CordageSetMethod<C>, CordageGetEffectiveMethod<C>>
        {
            public MethodsEntity(CordageGetMethod<C> getMethod, CordageSetMethod<C> setMethod, CordageGetEffectiveMethod<C> getEffectiveMethod)
                : base(getMethod, setMethod, getEffectiveMethod)
            {
            }

            public CordageGetMethod<C> GetMethod
            {
                get { return Item1; }
            }

            public CordageSetMethod<C> SetMethod
            {
                get { return Item2; }
            }

            public CordageGetEffectiveMethod<C> GetEffectiveMethod
            {
                get { return Item3; }
            }
        }

        /// <summary>
        /// Keyed by native property name. KvoKeys runs the other way, from a Cordage key to the set
        /// of native property names it affects.
        /// </summary>
        public sealed class MethodsDictionary : Dictionary<string, MethodsEntity<object>>
        {
            public Dictionary<string, HashSet<string>> KvoKeys { get; private set; } = new Dictionary<string, HashSet<string>>();

            public void Add<C>(Expression<Func<NativeT, C>> expr, CordageGetMethod<C> getMethod,
                CordageSetMethod<C> setMethod)
            {
                // The short overloads pass null for the effective getter and the key. The full
                // overload then registers the key from the lowercased-first-letter member name.
                Add(expr, getMethod, setMethod, null, null);
            }

            public void Add<C>(Expression<Func<NativeT, C>> expr, CordageGetMethod<C> getMethod,
                CordageSetMethod<C> setMethod, CordageGetEffectiveMethod<C> getEffectiveMethod)
            {
                Add(expr, getMethod, setMethod, getEffectiveMethod, null);
            }

            public void Add<C>(Expression<Func<NativeT, C>> expr, CordageGetMethod<C> getMethod,
                CordageSetMethod<C> setMethod, CordageGetEffectiveMethod<C> getEffectiveMethod, string kvoKey)
            {
                // A property whose type differs from C arrives wrapped in a conversion node, so
                // the member is taken from the UnaryExpression's operand instead.
                var memberExpression = expr.Body as MemberExpression;
                if (memberExpression == null)
                {
                    memberExpression = (MemberExpression) ((UnaryExpression) expr.Body).Operand;
                }

                RegisterKvoKey(memberExpression.Member.Name, kvoKey ?? memberExpression.Member.Name.ToLowerFirstLetter());
                // The typed delegates are boxed into object delegates. A null setMethod makes
                // setting a no-op, and the effective getter falls back to getMethod, so entries
                // made here never have a null GetEffectiveMethod. Dictionary.Add throws if the
                // member name is already registered.
                Add(memberExpression.Member.Name, new MethodsEntity<object>(cordageClass => (object) getMethod(cordageClass),
                    (cordageClass, prm) => setMethod?.Invoke(cordageClass, (C) prm),
                    cordageClass => (object) (getEffectiveMethod != null ? getEffectiveMethod(cordageClass) : getMethod(cordageClass))));
            }

            public void Add<C>(Expression<Func<NativeT, C>> expr, FieldDescription<CordageT> fieldDescription,
                bool useEffectiveValue = true)
            {

                var memberExpression = expr.Body as MemberExpression;
                if (memberExpression == null)
                {
                    memberExpression = (MemberExpression) ((UnaryExpression) expr.Body).Operand;
                }
                // The key is CustomFieldKey when present, otherwise PropertyName; if both are
                // null, no change notification is registered.
                RegisterKvoKey(memberExpression.Member.Name, fieldDescription.CustomFieldKey ?? fieldDescription.PropertyName);

                CordageGetEffectiveMethod<object> getEffectiveMethod = null;
                // With useEffectiveValue false, GetEffectiveMethod stays null, so GetCordageField
                // always uses the plain getter for this property.
                if (useEffectiveValue)
                {
                    getEffectiveMethod = cordageClass => (object)fieldDescription.GetValue<C>(cordageClass, true);
                }

                Add(memberExpression.Member.Name, new MethodsEntity<object>(cordageClass => (object)fieldDescription.GetValue<C>(cordageClass, false),
                    (cordageClass, prm) => fieldDescription.SetValue<C>(cordageClass, (C)prm), getEffectiveMethod));
            }

            private void RegisterKvoKey(string memberName, string kvoKey)
            {
                // A null key is skipped. The HashSet ignores repeat registrations of the same
                // member under one key.
                if (kvoKey == null)
                {
                    return;
                }

                if (!KvoKeys.ContainsKey(kvoKey))
                {
                    KvoKeys.Add(kvoKey, new HashSet<string>());
                }

                KvoKeys[kvoKey].Add(memberName);
            }

        }

        // ReSharper disable once InconsistentNaming
        protected virtual T GetCordageField<T>([CallerMemberName] string propertyName = "", bool effectiveValue = true)
        {
            // Without a wrapped object, every property reads as the not-set value instead of
            // throwing.
            if (WrappedValue == null)
            {
                return UtilsHelper.GetNotSetValue<T>();
            }

            try
            {
                object result;
                // Use effective method if exists and effectiveValue==true
                if (effectiveValue && Methods[propertyName].GetEffectiveMethod != null)
                {
                    result = Methods[propertyName].GetEffectiveMethod(WrappedValue);
                }
                else
                {
                    result = Methods[propertyName].GetMethod(WrappedValue);
                }
                // A null from Cordage is also mapped to the not-set value, so callers never see
                // null for such fields.
                if (result == null)
                {
                    return UtilsHelper.GetNotSetValue<T>();
                }
                // A result of a different type throws InvalidCastException, which is logged below
                // with the property and target type.
                return (T)result;
            }
            catch (KeyNotFoundException e)
            {
                // Each catch logs with the property name and rethrows with throw;, which keeps the
                // original stack trace. A missing key here means the property was never added to
                // Methods.
                e.Log($"Error finding converter from Property '{propertyName}' to Cordage get-method using dictionary.");
                throw;
            }
            catch (TargetInvocationException e)
            {
                e.Log("Error on calling Cordage method via delegate in for property - " + propertyName);
                throw;
            }
            catch (InvalidCastException e)
            {
                e.Log($"Error casting result of Cordage call for '{propertyName}' to type {typeof(T).Name}");
                throw;
            }
            catch (Exception e)
            {
                e.Log($"Unhandled exception of type '{e.GetType()}' was thrown for property '{propertyName}' in GetCordageField()");
                throw;
            }
        }

        /// <summary>
        /// Subclasses can override this to block edits even when an object is wrapped.
        /// </summary>
        protected virtual bool IsEditable => this.WrappedValue != null;

        // ReSharper disable once InconsistentNaming
        protected void SetCordageField<T>(T value, [CallerMemberName] string propertyName = "")
        {
            // Writes to a non-editable entry are dropped silently, with no exception.
            if (!IsEditable)
            {
                return;
            }

            SetCordageField<T>(WrappedValue, value, propertyName);
        }

        /// <summary>
        /// Writes into any given Cordage object without the IsEditable check, and raises no
        /// notification itself.
        /// </summary>
        protected virtual void SetCordageField<T>(CordageT target, T value, [CallerMemberName] string propertyName = "")
        {
            try
            {
                Methods[propertyName].SetMethod(target, value);
            }
            catch (KeyNotFoundException e)
            {
                e.Log($"Error finding converter from Property '{propertyName}' to Cordage set-method using dictionary.");
                throw;
            }
            catch (TargetInvocationException e)
            {
                e.Log("Error on calling Cordage method via delegate in for property - " + propertyName);
                throw;
            }
            catch (InvalidCastException e)
            {
                e.Log($"Error casting parameter of type '{typeof(T).Name}' for property {propertyName}");
                throw;
            }
            catch (Exception e)
            {
                e.Log();
                throw;
            }
        }

        /// <summary>
        /// Properties mapped in Methods go through the Cordage delegates; any other name falls back
        /// to reflection.
        /// </summary>
        public virtual T GetFieldValue<T>([CallerMemberName] string propertyName = "", bool effectiveValue = true)
        {
            // Is property defined in the methods dictionary
            if (Methods.ContainsKey(propertyName))
            {
                return GetCordageField<T>(propertyName, effectiveValue);
            }

            // Try to check previously defined properties.

            var propertyInfo = GetType().GetProperty(propertyName);
    
            // GetProperty(string) finds only public properties; an unknown name yields a null
            // result.
            return propertyInfo != null ? (T) propertyInfo.GetValue(this, null) : (T)(object)null;
        }
    }
}
