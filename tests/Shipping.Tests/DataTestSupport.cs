using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using com.nortetor.cordage.config;

namespace Shipping.Tests
{
    /// <summary>
    /// The program's view models and wrappers derive from PropertyNotifier, whose constructor needs
    /// WPF, which does not run here. These tests take such an object without running its
    /// constructors and give it only the fields the tested logic reads.
    /// </summary>
    internal static class DataTestSupport
    {
        private static readonly object PreferencesLock = new object();

        public static T Bare<T>(params (string Field, object Value)[] fields)
        {
            var target = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            foreach (var (name, value) in fields)
            {
                FindField(typeof(T), name).SetValue(target, value);
            }
            return target;
        }

        /// <summary>
        /// The engine's preferences are one object for the whole run: they are made once, never
        /// replaced.
        /// </summary>
        public static Preferences EnsurePreferences()
        {
            lock (PreferencesLock)
            {
                if (PreferencesProvider.getPreferences() == null)
                {
                    PreferencesProvider.getInstance().setPreferences(new Preferences());
                }
                return PreferencesProvider.getPreferences();
            }
        }

        public static object Call(object target, string method, params object[] args)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (found != null)
                {
                    return found.Invoke(target, args);
                }
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                var field = current.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(type.Name, name);
        }
    }
}
