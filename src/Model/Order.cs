/*
 * Maps named address fields of a Cordage order to getter and setter methods on the order address
 * type, which are found by reflection once, when AddressFieldsMapper's static table is first used.
 * GetSetMethod pairs the two methods found for a property name with an optional delegate that
 * computes an effective value. AddressFieldsMapper looks entries up by field name, fetches the
 * address object of the requested type from the order, and converts values between native and
 * DBType form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.Notifications;
using ReadyShipper.Enumerators;
using ReadyShipper.Utils;
using OrdersService = com.nortetor.orders.OrderService;
using IAddress = com.nortetor.orders.OrderAddress;
using ChargeType = com.nortetor.orders.ChargeType;

namespace ReadyShipper.Model
{
	public partial class Order : MappedCordageModelEntry<com.nortetor.cordage.orders.Order, Order>, ICordageDataEntity
	{
	
		#region GetSetMethod
		/// <summary>
		/// For a property name P on type T, holds the public methods named getP and setP, plus an
		/// optional delegate that computes an effective value instead of the stored one;
		/// Synchronizable is only recorded here.
		/// </summary>
		class GetSetMethod<T>
		{
			public MethodInfo Get { get; set; }
			public Func<T, com.nortetor.cordage.util.dbtypes.DBType> GetEffective { get; set; }
			public MethodInfo Set { get; set; }
			public bool Synchronizable { get; private set; }

			protected GetSetMethod(string getMethodName, string setMethodName, Func<T, com.nortetor.cordage.util.dbtypes.DBType> getEffectiveValue, bool synchronizable, int _numOfGetParameters, int _numOfSetParameters)
			{
				Get = FindCorrectMethod(getMethodName, _numOfGetParameters);
				GetEffective = getEffectiveValue;
				Set = FindCorrectMethod(setMethodName, _numOfSetParameters);
				Synchronizable = synchronizable;
			}

			/// <summary>
			/// The default counts pick a parameterless getter and a one-argument setter when a name
			/// is overloaded; for example, "AddressApt" resolves getAddressApt and setAddressApt.
			/// </summary>
			public GetSetMethod(string propertyName, Func<T, com.nortetor.cordage.util.dbtypes.DBType> getEffectiveValue = null, bool synchronizable = true, int _numOfGetParameters = 0, int _numOfSetParameters = 1)
				: this("get" + propertyName, "set" + propertyName, getEffectiveValue, synchronizable, _numOfGetParameters, _numOfSetParameters)
			{
			}

			/// <summary>
			/// A single method with the name is returned whatever its parameter count; among
			/// several, the first whose count matches wins, and null comes back if none does. A
			/// missing name throws, which for the static table surfaces as a
			/// TypeInitializationException on first use.
			/// </summary>
			private MethodInfo FindCorrectMethod(string methodName, int numOfParameters)
			{
				var correctMethods = typeof(T).GetMethods().Where(m => m.Name == methodName);
				if (correctMethods.Count() == 0)
					throw new RuntimeException($"No method with the name {methodName} found");
				if (correctMethods.Count() == 1)
					return correctMethods.ToArray()[0];

				foreach (var method in correctMethods)
				{
					if (method.GetParameters().Count() == numOfParameters)
						return method;
				}

				return null;
			}
		}
		#endregion
		
		#region AddressFieldsMapper
		class AddressFieldsMapper
		{
			/// <summary>
			/// Converts the native value to its Cordage form before invoking the reflected setter;
			/// the address object is fetched with true here, while GetValue passes false.
			/// </summary>
			public static void SetValue<T>(com.nortetor.cordage.orders.Order order, AddressType type, string addressPropertyName, T value)
			{
				var cordageValue = value.ToCordageType();
				_addressMethods[addressPropertyName].Set.Invoke(order.GetAddressObject(type, true), new object[] { cordageValue });
			}

			/// <summary>
			/// A null order yields the helper's not-set value for T. The effective delegate runs
			/// only when requested and present, which in the table is only Residential. A T that is
			/// DBType or a subtype gets the raw value unconverted; any other T goes through
			/// ToNativeType.
			/// </summary>
			public static T GetValue<T>(com.nortetor.cordage.orders.Order order, AddressType type, string addressPropertyName, bool effectiveValue = false)
			{
				if (order == null)
					return UtilsHelper.GetNotSetValue<T>();
				com.nortetor.cordage.util.dbtypes.DBType rawValue;
				if (effectiveValue && _addressMethods[addressPropertyName].GetEffective != null)
				{
					rawValue = _addressMethods[addressPropertyName].GetEffective.Invoke(order.GetAddressObject(type, false));
				}
				else
				{
					rawValue = (com.nortetor.cordage.util.dbtypes.DBType) _addressMethods[addressPropertyName].Get.Invoke(order.GetAddressObject(type, false), null);
				}

				if (typeof(com.nortetor.cordage.util.dbtypes.DBType).IsAssignableFrom(typeof(T)))
					return (T) (object) rawValue;
				return rawValue.ToNativeType<T>();
			}
			
			/// <summary>
			/// Keyed by the field name callers use, which can differ from the method name:
			/// "Address2" maps to getAddressApt and "Country" to getCountryString. An unknown key
			/// throws KeyNotFoundException from the indexer.
			/// </summary>
			public static readonly Dictionary<string, GetSetMethod<com.nortetor.orders.OrderAddress>> _addressMethods = new Dictionary<string, GetSetMethod<com.nortetor.orders.OrderAddress>>()
			{
				{ "Name", new GetSetMethod<com.nortetor.orders.OrderAddress>("Name") },
				{ "NameFirst", new GetSetMethod<com.nortetor.orders.OrderAddress>("NameFirst") },
				{ "NameLast", new GetSetMethod<com.nortetor.orders.OrderAddress>("NameLast") },
				{ "Company", new GetSetMethod<com.nortetor.orders.OrderAddress>("Company") },
				{ "Address1", new GetSetMethod<com.nortetor.orders.OrderAddress>("Address1") },
				{ "Address2", new GetSetMethod<com.nortetor.orders.OrderAddress>("AddressApt") },
				{ "City", new GetSetMethod<com.nortetor.orders.OrderAddress>("City") },
				{ "State", new GetSetMethod<com.nortetor.orders.OrderAddress>("State") },
				{ "Phone", new GetSetMethod<com.nortetor.orders.OrderAddress>("Phone") },
				{ "Zip", new GetSetMethod<com.nortetor.orders.OrderAddress>("Zip") },
				{ "Country", new GetSetMethod<com.nortetor.orders.OrderAddress>("CountryString") },
				{ "Email", new GetSetMethod<com.nortetor.orders.OrderAddress>("Email") },
				{ "Residential", new GetSetMethod<com.nortetor.orders.OrderAddress>("Residential", (com.nortetor.orders.OrderAddress addr) => com.nortetor.orders.OrderAddressService.getEffectiveResidential(addr)) },
				{ "Validated", new GetSetMethod<com.nortetor.orders.OrderAddress>("Validated") },
			};
		}
		#endregion
	}
}
