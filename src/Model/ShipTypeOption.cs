using System.Collections.Concurrent;
using ReadyShipper.Cordage.NativeDBTypes;

namespace ReadyShipper.Model
{
	/// <summary>
	/// A ship type (service) offered for a ship via, with the estimated cost and delivery date
	/// the rates gave for each order (by its id).
	/// </summary>
	public class ShipTypeOption
	{
		/// <summary>
		/// Filled by rate loading off the UI thread while the UI reads them.
		/// </summary>
		private readonly ConcurrentDictionary<long, NativeDBMoney> _estimatedShipCosts = new ConcurrentDictionary<long, NativeDBMoney>();
		private readonly ConcurrentDictionary<long, NativeDBString> _estimatedDeliveryDates = new ConcurrentDictionary<long, NativeDBString>();

		public NativeDBString ShipVia { get; }

		public string DisplayName { get; }

		/// <summary>
		/// The ship type's name as orders store it.
		/// </summary>
		public NativeDBString Name { get; }

		public ShipTypeOption(NativeDBString shipVia, string displayName, string name)
		{
			ShipVia = shipVia;
			DisplayName = displayName;
			Name = name;
		}

		public void PutEstimatedShipCost(long orderId, NativeDBMoney estimatedShipCost)
		{
			_estimatedShipCosts[orderId] = estimatedShipCost;
		}

		/// <summary>
		/// Unset when no rate was put for the order.
		/// </summary>
		public NativeDBMoney GetEstimatedShipCost(long orderId)
		{
			return _estimatedShipCosts.TryGetValue(orderId, out var value) ? value : NativeDBMoney.UNSET;
		}

		public void PutEstimatedDeliveryDate(long orderId, NativeDBString estimatedDeliveryDate)
		{
			_estimatedDeliveryDates[orderId] = estimatedDeliveryDate;
		}

		/// <summary>
		/// Unset when no rate was put for the order.
		/// </summary>
		public NativeDBString GetEstimatedDeliveryDate(long orderId)
		{
			return _estimatedDeliveryDates.TryGetValue(orderId, out var value) ? value : NativeDBString.UNSET;
		}

		public void ClearValues()
		{
			_estimatedShipCosts.Clear();
			_estimatedDeliveryDates.Clear();
		}

		public void CopyEstimatedValuesTo(ShipTypeOption other)
		{
			foreach (var pair in _estimatedShipCosts)
			{
				other.PutEstimatedShipCost(pair.Key, pair.Value);
			}

			foreach (var pair in _estimatedDeliveryDates)
			{
				other.PutEstimatedDeliveryDate(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// Options of the same ship via and name are equal, so the lists of several orders can be
		/// intersected.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is ShipTypeOption other && Equals(ShipVia, other.ShipVia) && Equals(Name, other.Name);
		}

		public override int GetHashCode()
		{
			return (ShipVia?.GetHashCode() ?? 0) ^ (Name?.GetHashCode() ?? 0);
		}

		public override string ToString() => DisplayName;
	}
}
