// Stand-in for the shipping engine (com.nortetor.*): the core of the settings: the stored values, their file and the ship origin.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using com.nortetor.cordage.config.reports;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.config
{
    public class CorePreferences
    {
        // Reads a stored value back into a settings object.
        private static readonly Dictionary<Type, Func<JToken, object>> Readers = new Dictionary<Type, Func<JToken, object>>
        {
            { typeof(ShippingProfile), ShippingProfile.fromJson },
            { typeof(PrinterSetup), PrinterSetup.fromJson },
            { typeof(FolderDetails), FolderDetails.fromJson },
            { typeof(ShipFrom), shipFromFromJson },
            { typeof(readycloud.Product), productFromJson },
            { typeof(com.nortetor.cordage.plugins.ordermaps.OrderMap), com.nortetor.cordage.plugins.ordermaps.OrderMap.fromJson },
            { typeof(com.nortetor.cordage.tablestorage.ExportOrderMap), com.nortetor.cordage.tablestorage.ExportOrderMap.fromJson },
        };

        private static readonly object NotConverted = new object();

        private readonly object sync = new object();
        private readonly FileSettings settings;
        // What the file held; a value nobody touched is written back as it was read.
        private readonly JObject stored;
        // Values set or read since, as the objects the getters hand out.
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private bool autoSave;

        public CorePreferences()
        {
            stored = new JObject();
        }

        public CorePreferences(FileSettings settings)
        {
            this.settings = settings;
            stored = settings.read();
        }

        /// <summary>The address orders ship from: the default ship-from's; null while it is empty.</summary>
        public virtual OriginDefinition getActiveShipOrigin()
        {
            var address = getDefaultShipFrom().getAddress();
            return address.isEmpty() ? null : new OriginDefinition(address);
        }

        /// <summary>The default ship-from (the ship origin), kept apart from the other ship-froms; an empty one until it is filled in.</summary>
        public ShipFrom getDefaultShipFrom() => get("defaultShipFrom", new ShipFrom());

        public java.util.List getShipFroms() => getList("shipFroms", typeof(ShipFrom));

        public void setShipFroms(java.util.List value) => set("shipFroms", value);

        /// <summary>With auto-save on, every change is written to the settings file at once.</summary>
        public void setAutoSave(bool value)
        {
            autoSave = value;
        }

        public void save()
        {
            settings?.write(getSerialized());
        }

        /// <summary>The settings as UTF-8 JSON, the content of the settings file.</summary>
        public byte[] getSerialized()
        {
            JObject copy;
            lock (sync)
            {
                copy = (JObject)stored.DeepClone();
                foreach (var entry in values)
                {
                    var token = toJson(entry.Value);
                    if (token != null)
                    {
                        copy[entry.Key] = token;
                    }
                }
            }
            return Encoding.UTF8.GetBytes(copy.ToString(Formatting.Indented));
        }

        /// <summary>The value under key: what was set, else what the file held, else def (which is then kept).</summary>
        protected internal T get<T>(string key, T def)
        {
            return (T)get(key, typeof(T), def);
        }

        protected object get(string key, Type type, object def)
        {
            lock (sync)
            {
                if (values.TryGetValue(key, out var value))
                {
                    return value;
                }
                value = stored.TryGetValue(key, out var token) ? fromJson(token, type) : NotConverted;
                if (value == NotConverted)
                {
                    value = def;
                }
                values[key] = value;
                return value;
            }
        }

        protected internal void set(string key, object value)
        {
            lock (sync)
            {
                values[key] = value;
            }
            if (autoSave)
            {
                save();
            }
        }

        /// <summary>The JSON of a value, or null for a value the file cannot hold (it is kept in memory only).</summary>
        private static JToken toJson(object value)
        {
            switch (value)
            {
                case null:
                    return JValue.CreateNull();
                case string _:
                case bool _:
                case int _:
                case long _:
                case short _:
                case double _:
                    return new JValue(value);
                case java.lang.Boolean boolean:
                    return new JValue(boolean.booleanValue());
                case java.lang.Long number:
                    return new JValue(number.longValue());
                case ShippingProfile profile:
                    return profile.toJson();
                case PrinterSetup printSetup:
                    return printSetup.toJson();
                case FolderDetails details:
                    return details.toJson();
                case com.nortetor.cordage.plugins.ordermaps.OrderMap orderMap:
                    return orderMap.toJson();
                case com.nortetor.cordage.tablestorage.ExportOrderMap exportMap:
                    return exportMap.toJson();
                case Account account:
                    return accountToJson(account);
                case ShipFrom shipFrom:
                    return new JObject
                    {
                        ["id"] = shipFrom.getId()?.toString(null),
                        ["alternate"] = shipFrom.isAlternate(),
                        ["address"] = beanToJson(shipFrom.getAddress()),
                    };
                case readycloud.Product product:
                    return beanToJson(product);
                case DBWeight weight:
                    // In grams, so no decimals are lost to rounding in pounds.
                    return weight.isSet() ? new JValue(weight.toString(DBWeight.Unit.G) + " g") : JValue.CreateNull();
                case DBType dbValue:
                    return dbValue.isSet() ? new JValue(dbValue.toString()) : JValue.CreateNull();
                case java.util.List list:
                    var array = new JArray();
                    foreach (var element in list)
                    {
                        var token = toJson(element);
                        if (token == null)
                        {
                            return null;
                        }
                        array.Add(token);
                    }
                    return array;
            }
            // An enum-like constant is stored by the name of its static field.
            var constant = constantName(value);
            return constant == null ? null : new JValue(constant);
        }

        private static object fromJson(JToken token, Type type)
        {
            try
            {
                if (token.Type == JTokenType.Null)
                {
                    return typeof(DBType).IsAssignableFrom(type) ? invokeOf(type, null) : null;
                }
                if (type == typeof(string)) return (string)token;
                if (type == typeof(bool)) return (bool)token;
                if (type == typeof(int)) return (int)token;
                if (type == typeof(long)) return (long)token;
                if (type == typeof(short)) return (short)token;
                if (type == typeof(double)) return (double)token;
                if (type == typeof(java.lang.Boolean)) return java.lang.Boolean.valueOf((bool)token);
                if (type == typeof(java.lang.Long)) return new java.lang.Long((long)token);
                if (Readers.TryGetValue(type, out var reader)) return reader(token);
                if (typeof(DBType).IsAssignableFrom(type)) return invokeOf(type, (string)token);
                if (type == typeof(object)) return ((JValue)token).Value;
                if (token.Type == JTokenType.String)
                {
                    var field = type.GetField((string)token, BindingFlags.Public | BindingFlags.Static);
                    if (field != null && type.IsAssignableFrom(field.FieldType)) return field.GetValue(null);
                }
            }
            catch (Exception exception) when (exception is InvalidCastException || exception is FormatException || exception is ArgumentException || exception is TargetInvocationException)
            {
                // A value the file holds in another shape reads as not set.
            }
            return NotConverted;
        }

        /// <summary>A stored list; its elements are read as elementType.</summary>
        protected java.util.List getList(string key, Type elementType) => readList(key, element => fromJson(element, elementType));

        /// <summary>A shipping module's accounts: each stored one is made by create and given its stored values.</summary>
        internal java.util.List getAccounts(string key, Func<object> create) => readList(key, element =>
        {
            var account = create();
            if (account == null)
            {
                return NotConverted;
            }
            accountFromJson(element, account);
            return account;
        });

        /// <summary>The list under key: what was set, else the stored elements read by read (NotConverted leaves one out).</summary>
        private java.util.List readList(string key, Func<JToken, object> read)
        {
            lock (sync)
            {
                if (values.TryGetValue(key, out var value))
                {
                    return (java.util.List)value;
                }
                var list = new java.util.ArrayList();
                if (stored.TryGetValue(key, out var token) && token is JArray array)
                {
                    foreach (var element in array)
                    {
                        var item = read(element);
                        if (item != NotConverted)
                        {
                            list.add(item);
                        }
                    }
                }
                values[key] = list;
                return list;
            }
        }

        // An account's values: each X it has both getX() (or isX()) and setX(..) for, and the
        // addresses it keeps and edits in place (getX() with no setter).
        private static JObject accountToJson(object account)
        {
            var json = new JObject();
            foreach (var getter in account.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                var name = getter.GetParameters().Length == 0 && getter.ReturnType != typeof(void)
                    ? getter.Name.StartsWith("get") ? getter.Name.Substring(3) : getter.Name.StartsWith("is") ? getter.Name.Substring(2) : null
                    : null;
                if (string.IsNullOrEmpty(name) || json.ContainsKey(name))
                {
                    continue;
                }
                var value = getter.Invoke(account, null);
                if (accountSetter(account, name) != null)
                {
                    var token = toJson(value);
                    if (token != null)
                    {
                        json[name] = token;
                    }
                }
                else if (value is OrderAddress address)
                {
                    json[name] = beanToJson(address);
                }
            }
            return json;
        }

        private static void accountFromJson(JToken json, object account)
        {
            if (!(json is JObject properties))
            {
                return;
            }
            foreach (var property in properties.Properties())
            {
                var setter = accountSetter(account, property.Name);
                if (setter == null)
                {
                    if (account.GetType().GetMethod("get" + property.Name, Type.EmptyTypes)?.Invoke(account, null) is OrderAddress address)
                    {
                        beanFromJson(property.Value, address);
                    }
                    continue;
                }
                var value = fromJson(property.Value, setter.GetParameters()[0].ParameterType);
                if (value != NotConverted)
                {
                    setter.Invoke(account, new[] { value });
                }
            }
        }

        private static MethodInfo accountSetter(object account, string name) =>
            account.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == "set" + name && m.GetParameters().Length == 1);

        private static object shipFromFromJson(JToken token)
        {
            var address = new OrderAddress();
            beanFromJson(token["address"], address);
            return new ShipFrom(DBString.of((string)token["id"]), address, (bool?)token["alternate"] ?? false);
        }

        private static object productFromJson(JToken token)
        {
            var product = new readycloud.Product();
            beanFromJson(token, product);
            return product;
        }

        // The DB values of an object that has both getX() and setX(..) for them, by X.
        private static JObject beanToJson(object bean)
        {
            var json = new JObject();
            if (bean == null)
            {
                return json;
            }
            foreach (var getter in bean.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (getter.Name.StartsWith("get") && getter.GetParameters().Length == 0 && typeof(DBType).IsAssignableFrom(getter.ReturnType)
                    && bean.GetType().GetMethod("set" + getter.Name.Substring(3), new[] { getter.ReturnType }) != null)
                {
                    var value = (DBType)getter.Invoke(bean, null);
                    json[getter.Name.Substring(3)] = value != null && value.isSet() ? value.toString() : null;
                }
            }
            return json;
        }

        private static void beanFromJson(JToken json, object bean)
        {
            if (!(json is JObject properties))
            {
                return;
            }
            foreach (var property in properties.Properties())
            {
                var setter = bean.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m =>
                    m.Name == "set" + property.Name && m.GetParameters().Length == 1 && typeof(DBType).IsAssignableFrom(m.GetParameters()[0].ParameterType));
                var value = setter == null ? NotConverted : invokeOf(setter.GetParameters()[0].ParameterType, (string)property.Value);
                if (value != NotConverted)
                {
                    setter.Invoke(bean, new[] { value });
                }
            }
        }

        private static object invokeOf(Type type, string text)
        {
            var of = type.GetMethod("of", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            return of == null ? NotConverted : of.Invoke(null, new object[] { text });
        }

        private static string constantName(object value)
        {
            foreach (var field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.IsInitOnly && ReferenceEquals(field.GetValue(null), value))
                {
                    return field.Name;
                }
            }
            return null;
        }
    }
}
